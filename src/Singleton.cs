/*
 * Generic base that gives each derived type one component on a GameObject named after the type,
 * kept across scene loads. Instance finds or creates that object and component on first use and
 * runs Init once, guarded by IsInit. Awake does the same for components already placed in a scene.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T> {
    private static T _instance;
    public bool IsInit = false;


    private static GameObject _singletonsGameObjectInstance = null;
    /// <summary>
    /// Looks up the object by type name first, so one already in the scene is reused and a new one
    /// is created only when none is found.
    /// </summary>
    private static GameObject _singletonsGameObject {
        get {
            
            // try to find in scene
            if (_singletonsGameObjectInstance == null) 
                _singletonsGameObjectInstance = GameObject.Find(typeof(T).Name);

            // create a new one
            if (_singletonsGameObjectInstance == null) {
                _singletonsGameObjectInstance = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(_singletonsGameObjectInstance);
            }
            return _singletonsGameObjectInstance;
        }
    }


    public static T Instance {
        get {
            
            if (_instance == null) 
                _instance = _singletonsGameObject.GetComponent<T>();

            if (_instance == null) {
                _instance = _singletonsGameObject.AddComponent<T>();
                DontDestroyOnLoad(_instance);
            }

            if (!_instance.IsInit) 
                _instance.Init();

            return _instance;
        }
    }


    void OnDestroy() {
        _singletonsGameObjectInstance = null;
        _instance = null;
    }

    protected virtual void Awake() {
        DontDestroyOnLoad(gameObject);
        
        if (!IsInit)
            Init();
    }

    public virtual void Init() {
        IsInit = true;
    }
}
