/*
 * Static lookup tables of per-weapon stats keyed by WeaponType, read by Gun and HeroController.
 * For an unlisted type, each getter returns the pistol value, except getPathLenght, which returns
 * 3 instead of 4.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
	public enum WeaponType {
		PISTOL,
		MP4,
		AK47,
		M4
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Magazine size, which is also the number of reload timer ticks.
	/// </summary>
	public static int getAmmoCount(WeaponType type) {
		switch (type) {
		case WeaponType.PISTOL:
			return 7;
		case WeaponType.MP4:
			return 20;
		case WeaponType.AK47:
			return 30;
		case WeaponType.M4:
			return 30;
		default :
			return 7;
		}
	}
	
	/// <summary>
	/// Seconds between shots, added to Time.time in Gun.fire; 0.1 allows ten shots per second.
	/// </summary>
	public static float getFireRate(WeaponType type) {
		switch (type) {
		case WeaponType.PISTOL:
			return 0.5f;
		case WeaponType.MP4:
			return 0.3f;
		case WeaponType.AK47:
			return 0.1f;
		case WeaponType.M4:
			return 0.1f;
		default :
			return 0.5f;
		}
	}
	
	public static int getPathLenght(WeaponType type) {
		switch (type) {
		case WeaponType.PISTOL:
			return 4;
		case WeaponType.MP4:
			return 3;
		case WeaponType.AK47:
			return 5;
		case WeaponType.M4:
			return 5;
		default :
			return 3;
		}
	}
	
	/// <summary>
	/// Total reload time in seconds, which Gun spreads evenly over one timer tick per round.
	/// </summary>
	public static int getRecharge(WeaponType type) {
		switch (type) {
		case WeaponType.PISTOL:
			return 2;
		case WeaponType.MP4:
			return 3;
		case WeaponType.AK47:
			return 3;
		case WeaponType.M4:
			return 3;
		default :
			return 2;
		}
	}
	
	/// <summary>
	/// Applied to WalkSpeed only when the isSpeedDependOfWeapon setting is on.
	/// </summary>
	public static int getWalkSpeed(WeaponType type) {
		switch (type) {
		case WeaponType.PISTOL:
			return 3;
		case WeaponType.MP4:
			return 2;
		case WeaponType.AK47:
			return 2;
		case WeaponType.M4:
			return 2;
		default :
			return 3;
		}
	}
	
	/// <summary>
	/// Upper bound for Gun's consecutive-shot counter, which is passed to each bullet.
	/// </summary>
	public static int getFireDispersion(WeaponType type) {
		switch (type) {
		case WeaponType.PISTOL:
			return 5;
		case WeaponType.MP4:
			return 10;
		case WeaponType.AK47:
			return 15;
		case WeaponType.M4:
			return 15;
		default :
			return 5;
		}
	}
}
