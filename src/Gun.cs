/*
 * Holds one weapon's stats, read from WeaponManager, and spawns bullets within a fire-rate limit
 * and a magazine size. initWithWeaponType must run before fire, because it builds the reload timer
 * and starts the first reload. While a reload is running, fire does nothing. timePressingFire
 * counts shots in a held burst up to the weapon's dispersion and is passed to each bullet;
 * updateFire resets it.
 */
using UnityEngine;
using eDriven.Core.Util;
using eDriven.Core.Events;

public class Gun {
	private float fireRate;
	private float nextFire;
	
	//Weapon
	private int ammoCount; //В обойме
	private int weaponTimeRecharge; //Время перезарядки
	private int currentBulletCount;
	private bool isRecharge;
	
	private int timePressingFire;
	
	private int weaponFireDispersion;
	
	private Timer rechargeWeaponTimer;
	
	//GunData
	private int bulletPathLenght;
	
	private bool isEnemy;
	
	public int CurrentBulletCount {
		get {
			return this.currentBulletCount;
		}
		set {
			currentBulletCount = value;
		}
	}
	
	public Gun ()
	{
	
	}
	
	public void initWithWeaponType (WeaponManager.WeaponType weaponType)
	{
		this.fireRate = WeaponManager.getFireRate (weaponType);
		this.ammoCount = WeaponManager.getAmmoCount (weaponType);
		this.weaponTimeRecharge = WeaponManager.getRecharge (weaponType);	
		this.weaponFireDispersion = WeaponManager.getFireDispersion (weaponType);
		
		// The float cast keeps the division from being integer division: a pistol gets an interval
		// of 2/7 s with 7 repeats, where integer division would give 0. Each Tick adds one round,
		// and Complete clears isRecharge and sets the magazine full.
		rechargeWeaponTimer = new Timer ((float)weaponTimeRecharge / ammoCount, ammoCount);
		rechargeWeaponTimer.Complete += delegate(eDriven.Core.Events.Event e) {
			isRecharge = false;
			currentBulletCount = ammoCount;     
		};	
		rechargeWeaponTimer.Tick += delegate(eDriven.Core.Events.Event e) {
			currentBulletCount++;
		};
			
		recharge ();
		
		this.bulletPathLenght = WeaponManager.getPathLenght (weaponType);
	}
	
	
	public void recharge ()
	{
		isRecharge = true;
		rechargeWeaponTimer.Start ();
	}
	
	public void fire (float angle, Transform gun)
	{
		// nextFire is the earliest Time.time at which the next shot may fire. If the magazine is
		// empty, the call starts a reload instead of firing.
		if (Time.time > nextFire && !isRecharge) {
			if (currentBulletCount == 0) {
				recharge ();
			} else {
				// The counter stops at weaponFireDispersion, so a pistol's bullets receive at most
				// 5.
				if (timePressingFire < weaponFireDispersion) {
					++timePressingFire;
				}
				nextFire = Time.time + fireRate;
			
				var bullet = TrashMan.spawn ("bullet").GetComponent<Bullet> ();
				bullet.setIsEnemy (isEnemy);
				bullet.transform.parent = GameObject.Find ("BulletCollection").transform;
				bullet.init (angle, gun.position, bulletPathLenght, timePressingFire);
				currentBulletCount--;
			}
		}
	}
	
	public void updateFire () {
		timePressingFire = 0;
	}
	
	public void setIsEnemy (bool isEnemy) {
		this.isEnemy = isEnemy;
	}
}
