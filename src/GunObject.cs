using UnityEngine;

/// <summary>
/// Marker: HeroController finds the muzzle transform through this component.
/// </summary>
public class GunObject : MonoBehaviour {
			
    // Use this for initialization
    void Start () {
	
    }
    
    // Update is called once per frame
    void Update () {
	
    }
}
