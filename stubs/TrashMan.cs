// Small working replacement for the TrashMan object pool (an asset-store package no registry serves).
// Placed in each scene with the prefabs it serves; spawn hands out a pooled copy or a new one, named
// as its prefab; despawn puts a copy back in its bin, once.
using System.Collections.Generic;
using UnityEngine;

public class TrashMan : MonoBehaviour {
    public List<GameObject> prefabs = new List<GameObject>();
    static TrashMan instance;
    readonly Dictionary<string, Stack<GameObject>> bins = new Dictionary<string, Stack<GameObject>>();
    readonly HashSet<GameObject> binned = new HashSet<GameObject>();

    void Awake() {
        instance = this;
    }

    Stack<GameObject> Bin(string name) {
        if (!bins.TryGetValue(name, out Stack<GameObject> bin))
            bins[name] = bin = new Stack<GameObject>();
        return bin;
    }

    public static GameObject spawn(string gameObjectName) {
        Stack<GameObject> bin = instance.Bin(gameObjectName);
        if (bin.Count > 0) {
            GameObject pooled = bin.Pop();
            instance.binned.Remove(pooled);
            pooled.SetActive(true);
            return pooled;
        }
        GameObject prefab = instance.prefabs.Find(p => p.name == gameObjectName);
        var copy = (GameObject) Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        copy.name = prefab.name;
        return copy;
    }

    public static void despawn(GameObject go) {
        if (!instance.binned.Add(go))
            return;
        go.SetActive(false);
        instance.Bin(go.name).Push(go);
    }
}
