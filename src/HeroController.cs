/*
 * Drives the player. On foot, WASD sets the velocity and the hero faces the mouse. In a car, a
 * throttle, drag and steering model acts on the Rigidbody2D. Colliding with an object tagged
 * EmptyCar enters it, and Space leaves it, dropping a copy of the car with a one-second cooldown
 * before re-entry. The class owns the Gun, which fires toward the mouse angle computed in
 * FixedUpdate. It holds health and two currency totals that other components read and change, and
 * loads EndGame at 1000 dollars or at zero health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using eDriven.Core.Util;

public class HeroController : MonoBehaviour {  
	
	public float WalkSpeed;
	public float CarSpeed;
	
	public GameObject CarSprite; 
	public GameObject HeroSprite; 
	
	private bool _isInCar;
	public bool IsInCar {
		get {
			return _isInCar;
		}
	}
	
	/// <summary>
	/// Caps car speed in both directions and is the divisor in GetSpeedFactor.
	/// </summary>
	public float ForwardSpeed =  40.0f;
	public float Acceleration =  40.0f;
	public float WheelFactor =  5.0f;
	public float Drag = 10.0f;
	
	public float currentSpeed;
	public float CurrentSpeed {
		get {
			return currentSpeed;
		}
	}
	
	/// <summary>
	/// Car speed as a share of its cap: 20 of 40 gives 0.5. The result is negative when reversing.
	/// On foot, currentSpeed is not updated by this class.
	/// </summary>
	public float GetSpeedFactor() {
		return this.currentSpeed/this.ForwardSpeed;
	}
	
	public Gun heroGun;
	
	public GameObject TirePrefab;
	
	public float heroLive = 100f;
	
	private GameObject canvas;
	/// <summary>
	/// Mouse direction in degrees plus 90, so a mouse to the right of the hero gives 90. The fire
	/// call subtracts 90 again to get the plain direction.
	/// </summary>
	private float angle = 0;
	
	
	private WeaponManager.WeaponType weaponType;
	
	private Transform gunTransform;
	
	
	// Use this for initialization
	void Start () {
		
		this.dollarCount = GameSettings.Instance.initDollarCount;
		this.rublCount = GameSettings.Instance.initRublCount;
		
		canvas = GameObject.Find("newHUD");
		heroGun = new Gun();
		this.weaponType = GameSettings.Instance.defaultWeaponType;
		// initWeapon reaches the HUD through canvas, so canvas must be assigned above this line.
		initWeapon(this.weaponType);
		heroLive = GameSettings.Instance.heroLive;
		
		this._isInCar = false; 
		CarSprite.SetActive(false);
		GunObject gunObject = GetComponentInChildren<GunObject> ();
		gunTransform = gunObject.transform;
		
		this._heroLive = heroLive;
		if (Application.loadedLevelName == "GlobalMap") {
			transform.position = GameSettings.Instance.GlobalMapSpawnPosition;
		}
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetButton("Fire1")) {
			// Holding Fire1 calls fire every frame, and the Gun enforces the rate. Releasing the
			// button resets the spread counter.
			heroGun.fire(angle-90, gunTransform);
		}
		if (Input.GetButtonUp("Fire1")) {
			heroGun.updateFire();
		}
		
		// Leaving the car mutes the child named Car and unmutes the child named Hero, the reverse
		// of what CheckEnterCar does.
		if (Input.GetKeyDown(KeyCode.Space) && IsInCar) {
			foreach (Transform currentChild in transform) {
				if (currentChild.name.Equals("Car")) {
					currentChild.gameObject.audio.mute = true;
				} else if (currentChild.name.Equals("Hero")) {
					currentChild.gameObject.audio.mute = false;
				}
			}
			this.EnterCar(false);
		}
		
		if (this.DollarCount >= 1000) {
			Application.LoadLevel("EndGame");
		}
		
	}

	private bool _canEnterCar = true;
	private bool _useAltCar = true;
	
	void FixedUpdate () {
		
		float speed = _isInCar ? CarSpeed : WalkSpeed;
		if (!_isInCar) {
			
			// while keys are pressed, go there
			Vector3 dir = new Vector3();			
			if (Input.GetKey(KeyCode.W)) {			
				
				// W wins over S and A wins over D when both are held. Diagonals are normalized so
				// they move at the same speed as straight lines: (1,1) becomes about (0.71,0.71)
				// times speed. With no key held, the velocity is left as it was.
				dir += new Vector3 {y = 1};				
			} else if (Input.GetKey(KeyCode.S)) {				
			
				dir += new Vector3 {y = -1};
			} 
			
			if (Input.GetKey(KeyCode.A)) {								
			
				dir += new Vector3 {x = -1};
			} else if (Input.GetKey(KeyCode.D)) {				
				
				dir += new Vector3 {x = 1};
			} 
			
			if (dir.magnitude>0.001) {
				dir = Vector3.Normalize(dir);
				dir = dir * speed;			
				rigidbody2D.velocity = dir;
			}
			
			Vector3 mouse = Input.mousePosition;
     		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
     		mouse.x = mouse.x - screenPoint.x;
     		mouse.y = mouse.y - screenPoint.y;
     		this.angle = Mathf.Atan2(mouse.y, mouse.x) * Mathf.Rad2Deg + 90;
			// Rotating on z by angle makes the hero face the mouse.
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, this.angle));
		} else {
			
			if (!_useAltCar) {
				
				// while keys are pressed, go there
				Vector3 dir = new Vector3();			
				if (Input.GetKey(KeyCode.W)) {			
					
					dir += new Vector3 {y = 1};				
				} else if (Input.GetKey(KeyCode.S)) {				
				
					dir += new Vector3 {y = -1};
				} 
				
				if (Input.GetKey(KeyCode.A)) {								
				
					dir += new Vector3 {x = -1};
				} else if (Input.GetKey(KeyCode.D)) {				
					
					dir += new Vector3 {x = 1};
				} 
				
				if (dir.magnitude>0.001) {
					dir = Vector3.Normalize(dir);
					dir = dir * speed;			
					rigidbody2D.velocity = dir;
				}
				
				// Facing follows velocity: Atan2(-vx, vy) is 0 when moving up and 90 when moving
				// left.
				var angle = Mathf.Atan2(rigidbody2D.velocity.x * -1, rigidbody2D.velocity.y) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
				
				Vector3 mouse = Input.mousePosition;
	     		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
	     		mouse.x = mouse.x - screenPoint.x;
	     		mouse.y = mouse.y - screenPoint.y;
	     		this.angle = Mathf.Atan2(mouse.y, mouse.x) * Mathf.Rad2Deg + 90;
	     		
			} else {
				
				float acceleration = Input.GetAxis("Vertical");
				if(acceleration != 0)
				{
		
					// Example: with Acceleration 40 and a 0.02 s step, full throttle adds 0.8.
					// Speed is clamped to plus or minus ForwardSpeed.
					this.currentSpeed += Acceleration * Time.deltaTime * acceleration;
					if(currentSpeed > ForwardSpeed)
					{
						currentSpeed = ForwardSpeed;
					}
					else if(currentSpeed < -ForwardSpeed)
					{
						currentSpeed = -ForwardSpeed;
					}
				}
				else
				{
					
					// With no throttle, Drag lowers speed toward zero. A negative reverse speed is
					// set to 0 on the first coasting step.
					currentSpeed -= Drag * Time.deltaTime;
					
					if(currentSpeed < 0)
					{
						currentSpeed = 0;
					}
				}
				// Force is applied along the car's local up. Turn rate scales with speed, so a
				// stopped car does not turn, and steering flips direction in reverse.
				rigidbody2D.AddRelativeForce(Vector2.up * currentSpeed);
				
				rigidbody2D.angularVelocity = -Input.GetAxis("Horizontal") * currentSpeed * WheelFactor;
				
				if(TirePrefab != null)
				{
					
					// Tire marks spawn while braking above 70% of top speed. Each mark is parented
					// to this object's parent and destroyed after 3 seconds.
					if(acceleration < 0 && currentSpeed > ForwardSpeed * 0.7f)
					{
						GameObject tire = (GameObject)Instantiate(TirePrefab, transform.position, transform.rotation);
						tire.transform.parent = transform.parent;
						Destroy(tire, 3);
					}
				}
				
				Vector3 mouse = Input.mousePosition;
	     		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
	     		mouse.x = mouse.x - screenPoint.x;
	     		mouse.y = mouse.y - screenPoint.y;
	     		this.angle = Mathf.Atan2(mouse.y, mouse.x) * Mathf.Rad2Deg + 90;
			
			}
		}
	}
	
	
	private void initWeapon(WeaponManager.WeaponType weaponType) {
		heroGun.initWithWeaponType(weaponType);
		
		heroGun.setIsEnemy(false);
		
		if (GameSettings.Instance.isSpeedDependOfWeapon) {
			WalkSpeed = WeaponManager.getWalkSpeed(weaponType);
		}
		canvas.GetComponent<HUD>().updateWeaponImage();
	}
	
	public WeaponManager.WeaponType WeaponType {
		get {
			return this.weaponType;
		}
		
		set {
			this.weaponType = value;
		}
	}
	
	/// <summary>
	/// Entering hides the hero sprite and shows the car sprite. Leaving also places a standalone
	/// copy of the car sprite with a kinematic body, a box collider and the EmptyCar tag, so it can
	/// be collided with and entered again.
	/// </summary>
	private void EnterCar(bool enter) {
		this._isInCar = enter;
		HeroSprite.SetActive(! this._isInCar); 
		CarSprite.SetActive(this._isInCar);
		
		if (!this._isInCar) {
			GameObject newCar = Instantiate(CarSprite, transform.position , transform.rotation) as GameObject;
			newCar.transform.localScale = transform.localScale;
			newCar.transform.parent = transform.parent;
			newCar.SetActive(true);
			
			Rigidbody2D newCarRig = newCar.AddComponent<Rigidbody2D>();
			newCarRig.isKinematic = true;
			newCar.AddComponent<BoxCollider2D>();
			
			newCar.tag = "EmptyCar";
			
			// Blocks CheckEnterCar for one second, because the hero still touches the car just
			// dropped and OnCollisionStay2D keeps reporting it.
			_canEnterCar = false;
			StartCoroutine(CanEntercolldown());
			
			currentSpeed = 0;
		}
		
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		CheckEnterCar(coll.gameObject);
	}
	
	void OnCollisionExit2D(Collision2D coll) {
		
	}
	
	void OnCollisionStay2D (Collision2D coll) {
		CheckEnterCar(coll.gameObject);
	}
	
	private void CheckEnterCar(GameObject car) {
		// Entering moves the hero to the parked car's position and rotation, then destroys the
		// parked car, since CarSprite now shows it.
		if (car.tag == "EmptyCar" && !_isInCar && _canEnterCar) {
			this.EnterCar(true);
			transform.position = car.transform.position;
			transform.rotation = car.transform.rotation;
			
			foreach(Transform currentChild in transform) {
				if (currentChild.name.Equals("Hero")) {
					currentChild.gameObject.audio.mute = true;
				} else if (currentChild.name.Equals("Car")) {
					currentChild.gameObject.audio.mute = false;
				}
			}
			
			Destroy(car);
		}
	}
	
	IEnumerator CanEntercolldown() {
		yield return new WaitForSeconds(1.0f);
		_canEnterCar = true;
	}
	
	private float _heroLive;
	public float HeroLive {
		get {
			return this.heroLive;
		}
		
		set {
			this.heroLive = value;
		}
	}
	
	private int dollarCount;
	public int DollarCount {
		get {
			return this.dollarCount;
		}
		
		set {
			this.dollarCount = value;
		}
	}
	
	private float rublCount;
	public float RublCount {
		get {
			return this.rublCount;
		}
		
		set {
			this.rublCount = value;
		}
	}

	public void makeDamage(float damage) {
		heroLive -= damage;
		// Health at zero or below ends the game.
		if (heroLive <= 0) {
			Application.LoadLevel("EndGame");
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Ramming counts only at 70% of top speed or more, e.g. 28 with ForwardSpeed 40. The Enemy
		// component may sit on the collider's object or on a parent, and each hit deals 10.
		if (IsInCar && other.tag.Equals("Enemy") && GetSpeedFactor() >= 0.7f) {
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			if (enemy == null) {
				enemy = other.gameObject.GetComponentInParent<Enemy>();
			}
			if (enemy == null) {
				return;
			}
			enemy.makeDamage(10f);
		}
	}
 
	void OnTriggerExit2D(Collider2D other) {
	}
	
	void OnTriggerStay2D(Collider2D other) {
	}
}
