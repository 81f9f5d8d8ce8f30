/*
 * A bank spot on the global map. LoadRoom enters its scene only while the bank is active and a
 * scene name is set.
 */
using UnityEngine;

public class GlobalMapBank : MonoBehaviour {
	public string SceneName;
	public Transform ExitPoint;
	public int dollarsCount = 300;
	
	public bool IsActive {
		get { return _isActive; }
		set { _isActive = value; }
	}

	private bool _isActive;

	void Start () {
	
	}

	void Update () {
	
	}

	public void LoadRoom() {
		if (!string.IsNullOrEmpty(SceneName) && _isActive) {
			// Stores the return point and cash amount in the persistent settings before switching
			// scenes.
			Singleton<GameSettings>.Instance.GlobalMapSpawnPosition = ExitPoint.position;
			Singleton<GameSettings>.Instance.dollarsInBankomat = dollarsCount;
			Application.LoadLevel(SceneName);
		}
	}
}
