/*
 * Spawns enemies on a ring around the object named PlayerCombined and removes those that drift too
 * far from it. Start measures the top edge of the screen in world units and stores it as unit.
 * Each frame, Update tries one spawn first and then culls distant enemies. generateEnemy and both
 * releaseEnemy overloads share the availableEnemies list, whose size is capped at maxEnemies.
 * Start must succeed before Update runs, because availableEnemies is only created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour
{
	private List<Enemy> availableEnemies;
	
	public int maxEnemies = 20;
	
	/// <summary>
	/// Compared against Time.time scaled to milliseconds, so 1000 allows at most one spawn per
	/// second.
	/// </summary>
	public float generateTime = 1000; //miliseconds
	public float lastGenerateTime;
	
	public Transform target;
	
	/// <summary>
	/// World-space width of the top screen edge, measured from the top-left corner to the
	/// top-right. The spawn radius and the cull distance are both derived from it.
	/// </summary>
	private float unit;
	public bool needCars = true;
	
	// Use this for initialization
	void Start ()
	{
		if (GameObject.Find ("PlayerCombined") == null) {
			Debug.LogError("PlayerCombined is undefined");
			return;
		}
			
		target = GameObject.Find ("PlayerCombined").transform;
		availableEnemies =  new List<Enemy>();
		
		Vector3 maxPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		Vector3 minPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height));
		
		unit = Vector3.Distance(minPoint, maxPoint);
	}
	
	// Update is called once per frame
	void Update ()
	{
		generateEnemy ();
		releaseEnemy ();
	}

	
	private void generateEnemy()
	{
		// Example: with generateTime 1000 and lastGenerateTime 4000, a spawn is tried only once
		// Time.time passes 5.0 seconds, and only while fewer than maxEnemies enemies are tracked.
		if (((Time.time*1000) - lastGenerateTime > generateTime) && (availableEnemies.Count < maxEnemies))
		{
			// The int overload of Random.Range excludes the upper bound, so this yields 0 to 9. A
			// car enemy is therefore chosen one time in ten, and only when needCars is set.
			int randomEnemyType = Random.Range(0, 10);
			Enemy enemy;
			if ((randomEnemyType == 0)&&(needCars)) {
				int index = Random.Range(0, 3);
				switch (index) {
				 case 0:
					enemy = TrashMan.spawn("CarEnemy").GetComponent<Enemy>();
					break;
				
				case 1:
					enemy = TrashMan.spawn("CarEnemy 1").GetComponent<Enemy>();
					break;
				
				case 2:
					enemy = TrashMan.spawn("CarEnemy 2").GetComponent<Enemy>();
					break;
				default :
					enemy = TrashMan.spawn("CarEnemy").GetComponent<Enemy>();
					break;
				}
				
			} else {
				int index = Random.Range(0, 3);
				switch (index) {
				case 0:
					enemy = TrashMan.spawn("Enemy").GetComponent<Enemy>();
					break;
				
				case 1:
					enemy = TrashMan.spawn("Enemy 1").GetComponent<Enemy>();
					break;
				
				case 2:
					enemy = TrashMan.spawn("Enemy 2").GetComponent<Enemy>();
					break;
				default :
					enemy = TrashMan.spawn("Enemy").GetComponent<Enemy>();
					break;
				}
				
			}

			// This is the int overload of Random.Range, so the angle is a whole degree from 0 to
			// 359.
			float angle = Random.Range(0, 360);
			float randomOffset = Random.Range(-5, 5);
			
			// The radius is two thirds of unit: unit 18 gives r 12. Cos drives y and sin drives x,
			// so angle 0 places the enemy straight above the target and 90 places it to the right.
			float r = (unit/1.5f);
			
			Vector3 center = target.position;
			
			float dy = r * Mathf.Cos (angle * Mathf.Deg2Rad);
			float dx = r * Mathf.Sin (angle * Mathf.Deg2Rad);
			
			var x = center.x + dx;
			var y = center.y + dy;
			
			// If the nearest pathfinding node is not walkable, the enemy just spawned is despawned
			// and this attempt ends. If no node is found, the spot is accepted.
			Node node = Pathfinder2D.Instance.FindClosestNode(new Vector3(x, y));
			
			if ((node!=null) && (!node.walkable)) {
				TrashMan.despawn (enemy.gameObject);
				return;
			}
			
			enemy.initPosition (new float[2]{x, y });
			
			availableEnemies.Add(enemy);
			// Set only after a successful placement, so a rejected spot retries on the next frame.
			lastGenerateTime = (Time.time*1000);
		}
	}
	
	private void releaseEnemy()
	{
		List<Enemy> deletedEnemies = new List<Enemy>();
		
		foreach (Enemy enemy in availableEnemies)
		{
			// The bounds form a square, not a circle: an enemy is culled once it is unit*2 or more
			// away from the target on either axis. With unit 18, that means beyond 36 on x or y.
			bool isInBounds = Mathf.Abs(enemy.transform.position.x - target.position.x) < unit*2;
			isInBounds &= Mathf.Abs(enemy.transform.position.y - target.position.y) < unit*2;
			
			if (!isInBounds) {
				deletedEnemies.Add (enemy);
				TrashMan.despawn(enemy.gameObject);
			}
		
		}
		
		// Removal happens in a second pass because removing items from availableEnemies while a
		// foreach is iterating it would throw.
		foreach (Enemy enemy in deletedEnemies) {
			availableEnemies.Remove(enemy);
		}
		
		deletedEnemies.Clear();
	}
	
	/// <summary>
	/// Called from outside for a killed enemy. It maps the enemy object's name to a corpse prefab,
	/// spawns the corpse at the enemy's position and rotation, despawns the enemy and stops
	/// tracking it. Each CarEnemy name shares a corpse with the Enemy of the same number, and any
	/// other name gets "deadEnemy".
	/// </summary>
	public void releaseEnemy(Enemy enemy)
	{

		string prefabDeadname;
		switch (enemy.name) {
		case "Enemy":
			prefabDeadname = "deadEnemy";
			break;
		case "Enemy 1":
			prefabDeadname = "deadEnemy 1";
			break;
		case "Enemy 2":
			prefabDeadname = "deadEnemy 2";
			break;
		case "CarEnemy":
			prefabDeadname = "deadEnemy";
			break;
		case "CarEnemy 1":
			prefabDeadname = "deadEnemy 1";
			break;
		case "CarEnemy 2":
			prefabDeadname = "deadEnemy 2";
			break;
		default :
			prefabDeadname = "deadEnemy";
			break;
		}
		
		GameObject go = TrashMan.spawn(prefabDeadname);
		go.transform.position = enemy.transform.position;
		go.transform.rotation = enemy.transform.rotation;
		
		TrashMan.despawn(enemy.gameObject);
		
		availableEnemies.Remove(enemy);
	}

}
