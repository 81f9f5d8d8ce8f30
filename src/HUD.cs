/*
 * Copies the hero's state into UI elements under newHUD/HUDpanel. Each frame it writes the bullet
 * count, the dollar and RublCount totals, and health into text fields and a slider.
 * updateWeaponImage changes the gun picture only when it is called. Start must have found
 * PlayerCombined and every panel child before either method runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {
	GameObject canvas;
	
	public Sprite mp4Sprite;
	public Sprite ak47Sprite;
	public Sprite m4Sprite;
	
	Image weaponImage;
	
	Text bulletCount;
	Text dollarCount;
	Text rublCount;
	
	Slider healthBarSlider;
	
	HeroController hero;
		
	// Use this for initialization
	void Start () {
		hero = GameObject.Find("PlayerCombined").GetComponent<HeroController>();
		
		canvas = GameObject.Find("newHUD");
		weaponImage = canvas.transform.Find("HUDpanel/GunImage").GetComponent<Image>();
		bulletCount = canvas.transform.Find("HUDpanel/bulletCountText").GetComponent<Text>();
		dollarCount = canvas.transform.Find("HUDpanel/dollarCountText").GetComponent<Text>();
		rublCount = canvas.transform.Find("HUDpanel/rublCountText").GetComponent<Text>();
		healthBarSlider = canvas.transform.Find("HUDpanel/HealthBar").GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// The hero's Gun is created in HeroController.Start, so the first frames may arrive before
		// it exists.
		if (hero==null || hero.heroGun==null)
			return;
		
		bulletCount.text = "" + hero.heroGun.CurrentBulletCount;
		dollarCount.text = "" + hero.DollarCount;		
		rublCount.text = "" + hero.RublCount;
		healthBarSlider.value = hero.HeroLive;
	}
	
	/// <summary>
	/// Reads hero and weaponImage, which are set in this Start. HeroController calls this from its
	/// own Start through initWeapon, so it depends on this Start having run first.
	/// </summary>
	public void updateWeaponImage() {
		
		switch (hero.WeaponType) {
		case WeaponManager.WeaponType.PISTOL:
			// Clearing overrideSprite makes the Image show its base sprite, which is used for the
			// pistol.
			weaponImage.overrideSprite = null;
			break;
		case WeaponManager.WeaponType.MP4:
			weaponImage.overrideSprite = this.mp4Sprite;
			break;
		case WeaponManager.WeaponType.AK47:
			weaponImage.overrideSprite = this.ak47Sprite;
			break;
		case WeaponManager.WeaponType.M4:
			weaponImage.overrideSprite = this.m4Sprite;
			break;
		default :
			weaponImage.overrideSprite = null;			
			break;
		}
	}
}
