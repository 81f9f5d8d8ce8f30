/*
 * Plays an ending sequence over this object's children in hierarchy order. Each child is held for
 * ShowTime and then faded out over SlideTime. After the last one, it waits 10 seconds and loads
 * StartScene. Show runs the whole sequence as one coroutine and picks extra sounds by the child's
 * name. The driving sound started in Start stops at "final 4".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndComics : MonoBehaviour {
	public float ShowTime = 1f;
	public float SlideTime = 1f;
	public GameObject drivingSound;
	public GameObject endingSound;
	public GameObject beep1Sound;
	public GameObject beep2Sound;
	public GameObject beep3Sound;
	public GameObject shotSound;
	public GameObject explodeSound;
	public GameObject aAASound;
	public GameObject finalSound;

	private List<GameObject> _comics = new List<GameObject>();

	void Start () {
		foreach (Transform child in transform) {
			_comics.Add(child.gameObject);
		}

		drivingSound.audio.Play ();
		StartCoroutine(Show());
	}

	private IEnumerator Slide(GameObject obj) {
		float startTime = Time.time;
		float progress = 0f;
		
		SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
		// Alpha follows progress from 1 down to 0. The loop runs one frame past progress 1, and
		// Lerp clamps, so the last frame sets alpha to exactly 0.
		while (progress <= 1f) {
			progress = (Time.time - startTime) / SlideTime;
			renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 
			                           Mathf.Lerp(1f, 0f, progress));

			yield return null;
		}
	}

	private IEnumerator Show() {
		foreach (GameObject obj in _comics) {
			switch (obj.name) {
				case "final 1":
					// Three shots spaced ShowTime/3 apart add about one ShowTime before the usual
					// hold.
					for (int i = 0; i < 3; ++i) {
						yield return StartCoroutine (Shot());
						yield return new WaitForSeconds (ShowTime / 3f);
					}
				break;
				case "final 2":
					for (int i = 0; i < 2; ++i) {
						yield return StartCoroutine (Beep2());
						yield return new WaitForSeconds (ShowTime / 5f);
					}
				break;
				case "final 3":
					beep3Sound.audio.Play ();
					aAASound.audio.Play ();
				break;
				case "final 4":
					explodeSound.audio.Play ();
					drivingSound.audio.Stop ();
				break;
				case "Black":
				break;
				case "final 5":
					endingSound.audio.Play ();
					for (int i = 0; i < 3; ++i) {
						yield return StartCoroutine (Beep1());
						yield return new WaitForSeconds (ShowTime / 3f);
					}
				break;
				case "final 6":
					finalSound.audio.Play ();
				break;
				case "final 7":
				break;
				case "final 8":
				break;
				
			}
			// Every child, named in the switch or not, gets this hold and fade.
			yield return new WaitForSeconds(ShowTime);
			yield return StartCoroutine(Slide(obj));
		}
		yield return new WaitForSeconds(10f);
		Application.LoadLevel("StartScene");
	}

	private IEnumerator Shot() {
		// Yielding once makes the caller's yield wait one frame before its next delay.
		shotSound.audio.Play ();

		yield return null;
	}
	private IEnumerator Beep2() {
		beep2Sound.audio.Play ();

		yield return null;
	}
	private IEnumerator Beep1() {
		beep1Sound.audio.Play ();

		yield return null;
	}
}
