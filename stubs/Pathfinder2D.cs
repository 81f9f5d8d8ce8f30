// Small working replacement for the Pathfinder2D asset (no registry serves it): the scene's grid of
// nodes and the lookup of the node nearest to a point.
using System.Collections.Generic;
using UnityEngine;

public class Node {
    public Vector3 position;
    public bool walkable = true;
}

public class Pathfinder2D : MonoBehaviour {
    public static Pathfinder2D Instance { get; private set; }
    public List<Node> Map = new List<Node>();

    void Awake() {
        Instance = this;
    }

    // The nearest node of the grid, or null where there is no grid.
    public Node FindClosestNode(Vector3 point) {
        Node closest = null;
        float best = float.MaxValue;
        foreach (Node node in Map) {
            float distance = Vector3.Distance(node.position, point);
            if (distance < best) {
                best = distance;
                closest = node;
            }
        }
        return closest;
    }
}
