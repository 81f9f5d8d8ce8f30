/*
 * Runs the start screen. Begin hides the button, fades the Loading sprite out over one second,
 * plays this object's audio, waits 13 seconds and loads GlobalMap.
 */
using UnityEngine;
using System.Collections;

public class StartGame : MonoBehaviour {

	public GameObject Button;
	public GameObject Loading;
	public GameObject Intro;

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Begin() {
		StartCoroutine(FTW());
	}

	IEnumerator FTW() {
		Button.SetActive (false);

		float startTime = Time.time;
		float progress = 0;
		SpriteRenderer rend = Loading.GetComponent<SpriteRenderer> ();
		// progress is the number of seconds elapsed and is used directly as the Lerp factor, so
		// alpha goes from 1 to 0 in one second. The loop exits on the first frame after progress
		// passes 1.
		while (progress <= 1) {
			progress = Time.time - startTime;
			rend.color = new Color(rend.color.r, rend.color.g, rend.color.b, Mathf.Lerp(1f, 0f, progress));
			yield return null;
		}
	
		this.gameObject.audio.Play ();
		yield return new WaitForSeconds(13.0f);
		Application.LoadLevel("GlobalMap");
	}
}
