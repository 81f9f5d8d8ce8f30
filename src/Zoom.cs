/*
 * Scales this object from Near when the hero's car is stopped to Far at top car speed: s = Near -
 * (Near - Far) * factor, so half speed gives the midpoint.
 */
using UnityEngine;

public class Zoom : MonoBehaviour {
    public GameObject HeroObgj;
    public float Far;
    public float Near;
    private float delta;
    private HeroController hero;

    void Start() {
        hero = HeroObgj.GetComponent<HeroController>();
        delta = Near - Far;
    }

    void Update() {
        float s = Near - delta * hero.GetSpeedFactor();
        transform.localScale = new Vector3(s, s, s);

    }
}
