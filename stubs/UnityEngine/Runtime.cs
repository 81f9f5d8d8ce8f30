// Stand-in for the Unity engine (not rebuilt here): time, input set by the host, screen, cursor,
// application, camera, 2D physics components, sound and sprites. Sound, sprites and the cursor only
// hold what they are given; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.Step;
    }

    public enum KeyCode {
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        W = 119
    }

    // Held keys and buttons, by name, and the pointer's screen point, as the host sets them.
    public static class Input {
        static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }

        public static void Set(string keyOrButton, bool down) {
            if (down)
                held.Add(keyOrButton);
            else
                held.Remove(keyOrButton);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !before.Contains(key.ToString());
        public static bool GetButton(string button) => held.Contains(button);
        public static bool GetButtonUp(string button) => !held.Contains(button) && before.Contains(button);

        public static float GetAxis(string axis) =>
            axis == "Vertical" ? Held(KeyCode.W) - Held(KeyCode.S) : Held(KeyCode.D) - Held(KeyCode.A);

        static float Held(KeyCode key) => GetKey(key) ? 1 : 0;

        internal static void EndFrame() {
            before.Clear();
            before.UnionWith(held);
        }

        internal static void Reset() {
            held.Clear();
            before.Clear();
            mousePosition = new Vector3();
        }
    }

    public static class Screen {
        public static int width = 800;
        public static int height = 600;
    }

    public enum CursorMode {
        Auto
    }

    public static class Cursor {
        public static Texture2D texture;
        public static Vector2 hotspot;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }

    public static class Application {
        public static string loadedLevelName { get; internal set; }

        // The level loads at the end of the frame.
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
    }

    public static class Debug {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // An orthographic camera looking down the z axis; its size is half the view's height.
    public class Camera : Component {
        public float orthographicSize = 5;

        public static Camera main =>
            Engine.SceneObjects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float PixelsPerUnit => Screen.height/(2*orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x)*PixelsPerUnit + Screen.width/2f, (p.y - c.y)*PixelsPerUnit + Screen.height/2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width/2f)/PixelsPerUnit, c.y + (s.y - Screen.height/2f)/PixelsPerUnit, c.z + s.z);
        }
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float drag;

        // Mass 1: the force, turned by the body's rotation, acts for one step.
        public void AddRelativeForce(Vector2 force) => velocity = velocity + (Vector2) (transform.rotation*force)*Time.deltaTime;
    }

    public class Collider2D : Component {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        Vector3 Half {
            get {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x*s.x)/2, Math.Abs(size.y*s.y)/2);
            }
        }

        // Axis-aligned boxes (rotation ignored) overlap, and one of the two has a body.
        internal bool Touches(BoxCollider2D other) {
            if (rigidbody2D == null && other.rigidbody2D == null)
                return false;
            Vector3 d = transform.position - other.transform.position, h = Half + other.Half;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
        }
    }

    public class Collision2D {
        public GameObject gameObject;
    }

    public class AudioSource : Component {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component {
        public Color color = Color.white;
    }

    public class Sprite : Object {
    }

    public class Texture2D : Object {
        public readonly int width, height;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }
}
