// Stand-in for Unity's UnityEngine.UI (not rebuilt here): the controls only hold what they are given.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Component {
        public Sprite overrideSprite;
    }

    public class Slider : Component {
        public float value;
    }
}
