/*
 * Moves the camera each frame by the Horizontal and Vertical input axes, scaled by speedX, speedY
 * and the frame time.
 */
using UnityEngine;

public class TestCamersControl : MonoBehaviour {

	public Transform MainCamera;
	public float speedX = 1f;
	public float speedY = 1f;

	void Start () {
	
	}

	void Update () {
		Vector3 disp = new Vector3 (Input.GetAxis ("Horizontal") * speedX, Input.GetAxis ("Vertical") * speedY, 0f);
		MainCamera.Translate (disp * Time.deltaTime);
	}
}
