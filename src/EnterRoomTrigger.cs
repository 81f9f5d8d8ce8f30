/*
 * Enter, stay or exit of any Player-tagged collider calls LoadRoom on the parent GlobalMapBank,
 * which decides whether the room actually loads.
 */
using UnityEngine;

public class EnterRoomTrigger : MonoBehaviour {
	private GlobalMapBank _bank;
	
	void Start () {
		_bank = transform.parent.GetComponent<GlobalMapBank>();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		enter(other.gameObject);
	}

	void OnTriggerExit2D(Collider2D other) {
		enter(other.gameObject);
	}

	void OnTriggerStay2D(Collider2D other) {
		enter(other.gameObject);
	}

	private void enter(GameObject pl) {
		if (pl.tag == "Player" && _bank != null) {
			_bank.LoadRoom();
		}
	}

}
