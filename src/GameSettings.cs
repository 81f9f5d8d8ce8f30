/*
 * Holds game values shared across scenes through the Singleton base. Banks and GlobalMapBank write
 * LastGeneratedBankIndex, GlobalMapSpawnPosition and dollarsInBankomat here.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings> {
	
	public int LastGeneratedBankIndex;
	public Vector3 GlobalMapSpawnPosition = new Vector3(-4.5f, 7.4f, 0f);
	public int heroLive = 1000;
	public bool isSpeedDependOfWeapon = true;
	public WeaponManager.WeaponType defaultWeaponType = WeaponManager.WeaponType.AK47;
	public int initDollarCount;
	public int initRublCount = 9000;
	public int rewardForEnemy = 100;
	public float exhangeRate = 15;
	public int dollarsForSecond = 50;
	public int dollarsInBankomat = 300;

	void Update() {
	}
}
