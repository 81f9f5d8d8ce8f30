/*
 * Picks one child bank at a time as the active one, for a random time between MinActiveTime and
 * MaxActiveTime, and each frame places an arrow near the player pointing at it. Start gathers the
 * GlobalMapBank of every direct child. When Update's countdown drops below zero it calls
 * SetNextActiveBank, which stores the chosen index in GameSettings before ActivateBank switches
 * IsActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class Banks : MonoBehaviour {
	public GameObject Arrow;
	public GameObject Player;
	public float MaxActiveTime;
	public float MinActiveTime;
	public float ArrowToPlayerDistance = 1f;
	public float ActiveBankTime {
		get { return _activeBankTime; }
	}

	private List<GlobalMapBank> _banksLocations = new List<GlobalMapBank>();

	private float _activeBankTime;
	private Transform _activeBankLocation;

	void Start() {
		foreach (Transform child in transform) {
			GlobalMapBank tempBank = child.GetComponent<GlobalMapBank>();
			_banksLocations.Add(tempBank);
		}
	}

	void Update() {
		// The timer starts at 0, so the first frame only subtracts deltaTime and the first bank is
		// chosen on the next frame.
		if (_activeBankTime < 0f) {
			if (_banksLocations.Count != 0) {
				SetNextActiveBank();
			}
		}
		else {
			_activeBankTime -= Time.deltaTime;
		}

		if (_activeBankLocation != null) {
			Vector3 vect = _activeBankLocation.position - Player.transform.position;
			// Acos of y over length gives the angle from world up, 0 to 180 degrees, and a bank
			// left of the player makes it negative: straight right gives 90, straight left -90.
			float cosA = vect.y / vect.magnitude;
			float arrowAngle = Mathf.Acos(cosA);
			arrowAngle *= Mathf.Rad2Deg;
			if (_activeBankLocation.position.x < Player.transform.position.x) {
				arrowAngle *= -1f;
			}

			Arrow.transform.rotation = Quaternion.AngleAxis(arrowAngle, Vector3.back);
			Arrow.transform.position = Player.transform.position + vect.normalized * ArrowToPlayerDistance;
		}
	}

	private void SetNextActiveBank() {
		_activeBankTime = Random.Range(MinActiveTime, MaxActiveTime);
		int tempIndex = Random.Range(0, _banksLocations.Count);
		// A roll equal to the stored index moves on by one and wraps: with 3 banks, last 2 and
		// roll 2, it becomes 0. The first pick skips this check.
		if (_activeBankLocation != null && 
		    Singleton<GameSettings>.Instance.LastGeneratedBankIndex == tempIndex) {
			tempIndex = (tempIndex + 1) % _banksLocations.Count;
		}

		Singleton<GameSettings>.Instance.LastGeneratedBankIndex = tempIndex;
		_activeBankLocation = ActivateBank(tempIndex);
	}

	private Transform ActivateBank(int index) {
		for (int i = 0; i < _banksLocations.Count; i++) {
			_banksLocations[i].IsActive = i == index;
		}

		return _banksLocations[index].transform;
	}
}
