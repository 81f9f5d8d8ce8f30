// Stand-in for the Unity engine (not rebuilt here): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string _name;

        public virtual string name {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static Object Live(Object o) => o is null || o.destroyed ? null : o;

        internal Object Copy() => (Object) MemberwiseClone();

        // A live copy of the object and its children, as active as the original.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            // The original is cast to GameObject, so passing a component throws
            // InvalidCastException in this stub, unlike Unity, which clones the component's whole
            // GameObject and returns the matching component of the copy.
            GameObject copy = Engine.Clone((GameObject) original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.AwakeTree(copy);
            return copy;
        }

        /// <summary>
        /// The object is cast to GameObject, so destroying a component on its own throws here,
        /// unlike Unity, which removes only that component from its GameObject.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy((GameObject) obj, t);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject) target).keep = true;
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, prefab;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => prefab || transform.parent != null && transform.parent.gameObject.IsPrefab;
        public AudioSource audio => GetComponent<AudioSource>();

        public void SetActive(bool value) {
            activeSelf = value;
            Engine.AwakeTree(this);
            Engine.contacts.RemoveAll(p => !Engine.Runs(p.a.gameObject) || !Engine.Runs(p.b.gameObject));
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component {
            var component = (T) Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && Engine.Runs(this))
                Engine.Awake(behaviour);
            return component;
        }

        public T GetComponentInParent<T>() where T : Component {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        internal void Collect<T>(List<T> into, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy)
                return;
            into.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.Collect(into, includeInactive);
        }

        // The active object of that name in the scene.
        public static GameObject Find(string name) => Engine.SceneObjects.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public AudioSource audio => GetComponent<AudioSource>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
            var found = new List<T>();
            gameObject.Collect(found, includeInactive);
            return found.ToArray();
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation*Vector3.Scale(_parent.lossyScale, localPosition); }
            set {
                if (_parent == null) {
                    localPosition = value;
                } else {
                    Vector3 s = _parent.lossyScale, p = Quaternion.Inverse(_parent.rotation)*(value - _parent.position);
                    localPosition = new Vector3(p.x/s.x, p.y/s.y, p.z/s.z);
                }
            }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation*localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation)*value; }
        }

        // Setting the parent keeps the world pose, as Unity does.
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        // Moves along the transform's own axes.
        public void Translate(Vector3 translation) => position += rotation*translation;

        public Transform Find(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
