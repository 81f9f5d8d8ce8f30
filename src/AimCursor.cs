using UnityEngine;

public class AimCursor : MonoBehaviour {
    public Texture2D cursorTexture;
    private CursorMode cursorMode = CursorMode.Auto;
    private Vector2 cursorHotspot = new Vector2(0, 0);

    // Use this for initialization.
    private void Start() {
        // Hotspot is the texture centre via integer division, so a 33x33 texture gives (16,16).
        cursorHotspot = new Vector2(cursorTexture.width/2, cursorTexture.height/2);
        Cursor.SetCursor(cursorTexture, cursorHotspot, cursorMode);
    }

    // Update is called once per frame.
    private void Update() {
    }
}
