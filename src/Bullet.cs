using UnityEngine;

/// <summary>
/// Pooled projectile that TrashMan despawns on a hit or past range; init must run after each spawn.
/// </summary>
public class Bullet : MonoBehaviour {
    private int maxPath;
    private bool isEnemy;

    private float speed = 7f;

    // Скорость полёта пули 
    private Vector3 vel = new Vector3(); // Вектор движения

    private Vector3 beginPos = new Vector3(); // Вектор начальной точки
    public float damage = 4;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        // maxPath is the distance in world units from the firing point that the bullet may cover.
        if (Vector3.Distance(beginPos, rigidbody2D.transform.position) > maxPath)
            TrashMan.despawn(gameObject);
    }

    public void init(float angle, Vector3 objectPos, int maxPath, int dispersionCoeff) {
        // Random spread: a dispersionCoeff of 5 shifts the angle by up to 5 degrees either way.
        angle += dispersionCoeff*Random.Range(-1f, 1f);
        
        // Установим позицию пули на объект, который её выпускает
        transform.position = objectPos;

        this.maxPath = maxPath;

        // Начальная позиция пули
        beginPos.x = objectPos.x;
        beginPos.y = objectPos.y;

        // Зная, какой угол нам задан, и зная максимальную скорость пули
        // определяем координаты X и Y конца вектора
        vel.x = Mathf.Cos(angle*Mathf.Deg2Rad)*speed;
        vel.y = Mathf.Sin(angle*Mathf.Deg2Rad)*speed;
        Vector3.Normalize(vel);

        //Теперь нам известна скорость полёта. передадим её в компонент Rigidbody2D
        rigidbody2D.velocity = vel;

        // Определим угол поворота пули
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // isEnemy decides which tag this bullet can hurt; colliders with any other tag are
        // ignored.
        if (!isEnemy) {
            if (other.tag.Equals("Enemy")) {
                Enemy enemy = other.gameObject.GetComponent<Enemy>();
                // The hit collider may belong to a child object, so look for Enemy on its parents
                // too.
                if (enemy == null)
                    enemy = other.gameObject.GetComponentInParent<Enemy>();

                // With no Enemy found, the bullet keeps flying.
                if (enemy == null) {
                    return;
                }
                enemy.makeDamage(damage);
                TrashMan.despawn(gameObject);
            }
        } else {
            if (other.tag.Equals("Player")) {
                // Damage always goes to the object named PlayerCombined, whichever Player-tagged
                // collider was hit.
                HeroController heroController =  GameObject.Find("PlayerCombined").GetComponent<HeroController>();
                heroController.makeDamage(damage );
                TrashMan.despawn(gameObject);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
    }

    private void OnTriggerStay2D(Collider2D other) {
    }

    public void setIsEnemy(bool isEnemy) {
        this.isEnemy = isEnemy;
    }
}
