/*
 * Each frame, drives a hostile unit that chases and shoots at the object named "PlayerCombined".
 * Start looks up that object as both target and damage reward receiver, finds the
 * "EnemyGenerator", and builds an enemy-flagged MP4 gun that fires from a child GunObject's
 * transform. Health is tracked in _health, which initPosition refills from the public health
 * value; when makeDamage drops it to zero or below, the player gets the configured reward and the
 * unit goes back to the generator.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    private Transform target;
    public float lookAtDistance = 7.0f;
    public float attackRange = 4.0f;

    private float distance;
    private bool isItAttacking = false;

    float moveSpeed = 0.6f;
    float damping = 7.0f;

    private Transform _transform;
    private float _health = 10;
    private EnemyGenerator enemyGenerator;
    public Gun gun;
    private WeaponManager.WeaponType weaponType;
    private Transform gunTransform;
    public float health = 10.0f;
    private int reward;
    private HeroController hero;

    public float timeBetweenAttacks = 1000.0f;

    // Use this for initialization
    void Start() {
        hero = GameObject.Find("PlayerCombined").GetComponent<HeroController>();
        _transform = transform;
        gun = new Gun();
        weaponType = WeaponManager.WeaponType.MP4;
        initWeapon(weaponType);
        target = GameObject.Find("PlayerCombined").transform;
        enemyGenerator = GameObject.Find("EnemyGenerator").GetComponent<EnemyGenerator>();
        GunObject gunObject = GetComponentInChildren<GunObject>();
        gunTransform = gunObject.transform;
        reward = Singleton<GameSettings>.Instance.rewardForEnemy;
    }

    // Update is called once per frame
    void Update() {
        enemyUpdate();
    }

    /// <summary>
    /// Reads position[0] as x and position[1] as y, so the array needs at least two entries.
    /// </summary>
    public void initPosition(float[] position) {
        _health = health;
        transform.position = new Vector2(position[0], position[1]);
    }

    void enemyUpdate() {
        distance = Vector3.Distance(target.position, _transform.position);
        if (distance < lookAtDistance) {
            isItAttacking = false;
            lookAt();
            move();
        }

        // This test is separate from the look-at test, so firing depends only on attackRange.
        if (distance < attackRange) {
            attack();
        }
    }

    private void attack() {
        isItAttacking = true;
        // Fires along the unit's current z angle, which lookAt turns gradually, so shots can trail
        // a moving target.
        gun.fire(_transform.rotation.eulerAngles.z, gunTransform);
    }

    void lookAt() {
        Vector3 relativePos = target.position - _transform.position;
        float angle = Mathf.Atan2(relativePos.y, relativePos.x)*Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // Moves a fraction deltaTime*damping of the remaining angle: at 60 fps, 7/60 ≈ 0.12 per
        // frame.
        _transform.rotation = Quaternion.Slerp(_transform.rotation, rotation, Time.deltaTime*damping);
    }

    void move() {
        // Velocity grows with distance: a target 5 units away gives speed 5*0.6 = 3.
        Vector2 vec = new Vector2(((_transform.position.x - target.position.x)*moveSpeed),
                                  ((_transform.position.y - target.position.y)*moveSpeed));
        rigidbody2D.velocity = -vec;
    }

    public void makeDamage(float damage) {
        _health -= damage;
        if (_health <= 0) {
            hero.RublCount += reward;
            enemyGenerator.releaseEnemy(this);
        }
    }

    private void initWeapon(WeaponManager.WeaponType weaponType) {
        gun.initWithWeaponType(weaponType);
        gun.setIsEnemy(true);
    }
}
