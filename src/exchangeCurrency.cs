/*
 * Exchanges currency while a Player-tagged collider stays in this trigger. A timer fires every 0.3
 * seconds and moves dollarsForSecond dollars from the GameSettings stock to the hero, charging
 * RublCount at exhangeRate per dollar. Any collider leaving the trigger stops the timer. The HUD
 * dollar text turns green while stock remains and black once it is empty.
 */
using UnityEngine;
using eDriven.Core.Util;
using UnityEngine.UI;

public class exchangeCurrency : MonoBehaviour {

	// Use this for initialization
	
	private HeroController hero;
	private Timer exchangeTimer;
	
	Text dollarCount;
	
	void Start () {	
		hero = GameObject.Find ("PlayerCombined").GetComponent<HeroController> ();
		
		// The repeat count is the stock divided by the per-tick amount: a stock of 100 at 10 per
		// tick gives ten ticks.
		exchangeTimer = new Timer (0.3f, GameSettings.Instance.dollarsInBankomat/GameSettings.Instance.dollarsForSecond);
		exchangeTimer.Tick += delegate(eDriven.Core.Events.Event e) {
			convertCurrency ();
		};
		
		dollarCount = GameObject.Find ("newHUD").transform.Find("HUDpanel/dollarCountText").GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void exchange(GameObject go) {
		if (go.tag == "Player")	{
			exchangeTimer.Start();
		}
	}
	
	private void convertCurrency() {
		if (GameSettings.Instance.dollarsInBankomat > 0) {
			float haveRuble = hero.RublCount;
			float needRuble = GameSettings.Instance.exhangeRate * GameSettings.Instance.dollarsForSecond;
			
			// A trade happens only if the hero keeps more than zero after paying. With exhangeRate
			// 60 and 10 dollars per tick, the price is 600, so holding exactly 600 buys nothing.
			if (haveRuble-needRuble > 0) {
				hero.DollarCount += GameSettings.Instance.dollarsForSecond;
				hero.RublCount -= needRuble;
				
				GameSettings.Instance.dollarsInBankomat -= GameSettings.Instance.dollarsForSecond;
			}
			
			this.changeTextColor();
		} else {					
			// Black marks an empty machine; green, in changeTextColor, marks one that still has
			// stock.
			dollarCount.color = Color.black;
		}
	}
	
	void changeTextColor() {
		dollarCount.color = Color.green;
	}
	
	void OnTriggerEnter2D(Collider2D other)
    {
        exchange(other.gameObject);
    }
 
    void OnTriggerExit2D(Collider2D other)
    {
		// Stops on any collider leaving, not only the player.
		exchangeTimer.Stop();
		dollarCount.transform.localScale = Vector3.one;
    }
	
	void OnTriggerStay2D(Collider2D other)
	{
		exchange(other.gameObject);
	}
	
}
