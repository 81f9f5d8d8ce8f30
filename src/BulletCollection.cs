using UnityEngine;

public class BulletCollection : MonoBehaviour {
    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    /// <summary>
    /// Passing true includes inactive children, so every bullet under this object is despawned.
    /// </summary>
    public void clear() {
        Bullet[] bullets = GetComponentsInChildren<Bullet>(true);
        foreach (Bullet bullet in bullets) {
            TrashMan.despawn(bullet.gameObject);
        }
    }
}
