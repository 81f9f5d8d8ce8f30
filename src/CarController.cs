using UnityEngine;

public class CarController : MonoBehaviour {
    public float speed = 0;

    private void FixedUpdate() {
        Vector3 shiftVector = new Vector3();

        
        // W wins over S and A wins over D; opposite keys held together don't cancel.
        if (Input.GetKey(KeyCode.W)) {
            shiftVector += new Vector3() {y = 1};
        } else if (Input.GetKey(KeyCode.S)) {
            shiftVector += new Vector3() {y = -1};
        }

        if (Input.GetKey(KeyCode.A)) {
            shiftVector += new Vector3() {x = -1};
        } else if (Input.GetKey(KeyCode.D)) {
            shiftVector += new Vector3() {x = 1};
        }

        // Diagonal input (1,1) normalises to length 1, so speed is the same in all eight
        // directions.
        if (shiftVector.magnitude > 0.001) {  // преобразуем числа в магнитуду
            shiftVector = Vector3.Normalize(shiftVector);
            shiftVector *= speed;
            // With no key held, velocity is left unchanged, and the facing below keeps following
            // it.
            rigidbody2D.velocity = shiftVector;
        } 

        // Экранные координаты объекта
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        
        // Определяем угол, на который нам нужно повернуть объект (объект смотрит вверх, а не вправо)
        float angle = Mathf.Atan2(rigidbody2D.velocity.x * -1, rigidbody2D.velocity.y) * Mathf.Rad2Deg;

        // Поворачиваем объект на нужный угол
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    // Use this for initialization
    private void Start() {
        // Start position comes from the shared GameSettings and replaces the position set in the
        // scene.
        transform.position = Singleton<GameSettings>.Instance.GlobalMapSpawnPosition;
    }
}
