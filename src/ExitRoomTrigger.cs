/*
 * Enter, stay or exit of any Player-tagged collider loads the GlobalMap scene, so touching this
 * trigger sends the player back to the global map.
 */
using UnityEngine;

public class ExitRoomTrigger : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		LoadGlobalMap(other.gameObject);
	}
	
	void OnTriggerExit2D(Collider2D other) {
		LoadGlobalMap(other.gameObject);
	}

	void OnTriggerStay2D(Collider2D other) {
		LoadGlobalMap(other.gameObject);
	}

	private void LoadGlobalMap(GameObject pl) {
		if (pl.tag == "Player") {
			Application.LoadLevel("GlobalMap");
		}
	}
}
