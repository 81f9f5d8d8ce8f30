using UnityEngine;

/// <summary>
/// Holds no logic of its own, since its Start and Update are empty.
/// </summary>
public class EnemyCollection : MonoBehaviour {
    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
}
