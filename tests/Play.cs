using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world: the tests run one at a time, each from a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
    // The example's game, in StartScene or loaded into another scene as the game loads it; the
    // enemy generator's inspector value set before its first frame.
    public static void Start(string scene = "StartScene", int maxEnemies = 0) {
        Game.Start();
        if (scene != "StartScene") {
            Application.LoadLevel(scene);
            Engine.Frame();
        }
        Find("EnemyGenerator")?.GetComponent<EnemyGenerator>().maxEnemies = maxEnemies;
    }

    public static void Run(int frames) {
        while (frames-- > 0)
            Engine.Frame();
    }

    public static bool RunUntil(Func<bool> done, int frames) {
        while (!done() && frames-- > 0)
            Engine.Frame();
        return done();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static HeroController Hero => Find("PlayerCombined").GetComponent<HeroController>();
    public static void HeroAt(Vector3 position) => Hero.transform.position = position;
    public static List<GameObject> Named(string name) => Engine.SceneObjects.Where(o => o.name == name).ToList();
    public static List<Enemy> Enemies => Engine.SceneObjects.Select(o => o.GetComponent<Enemy>()).Where(e => e != null).ToList();
    public static void Hold(string key, bool down = true) => Input.Set(key, down);
    public static void Aim(Vector3 at) => Input.mousePosition = Camera.main.WorldToScreenPoint(at);

    public static void Near(float expected, float actual, float within = 0.05f) =>
        Assert.True(Math.Abs(expected - actual) <= within, $"expected {expected}, got {actual}");

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) =>
        Assert.True(Vector3.Distance(expected, actual) <= within, $"expected {expected}, got {actual}");

    // Angles in degrees, compared round the circle.
    public static void Facing(float expected, float actual, float within = 1) =>
        Assert.True(Math.Abs(((actual - expected)%360 + 540)%360 - 180) <= within, $"expected {expected} degrees, got {actual}");

    // One shot at the enemy, then time for it to fly its range.
    public static void Shoot(Component at) {
        Aim(at.transform.position);
        Hold("Fire1");
        Run(1);
        Hold("Fire1", false);
        Run(40);
    }

    public static int ShotsToKill(Enemy enemy) {
        int shots = 0;
        while (enemy.gameObject.activeSelf && shots < 6) {
            Shoot(enemy);
            shots++;
        }
        return shots;
    }
}
