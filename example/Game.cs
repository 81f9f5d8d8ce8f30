// The game's scenes, as Unity's scene files would hold them: the objects the scripts look up by
// name, their components and inspector values, and the prefabs. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
    static readonly string[] enemyNames = {"Enemy", "Enemy 1", "Enemy 2", "CarEnemy", "CarEnemy 1", "CarEnemy 2"};
    static readonly List<GameObject> mapPrefabs = new List<GameObject>();
    static GameObject bullet, tire;

    // A fresh world in StartScene.
    public static void Start() {
        Engine.Reset();
        mapPrefabs.Clear();
        bullet = Engine.Prefab(Make("bullet"));
        Add<Bullet>(bullet);
        Body(bullet, 0);
        Box(bullet, 0.2f, 0.2f, true);
        mapPrefabs.Add(bullet);
        foreach (string name in enemyNames) {
            GameObject enemy = Engine.Prefab(Make(name, tag: "Enemy"));
            Add<SpriteRenderer>(enemy);
            Add<Enemy>(enemy);
            Body(enemy, 1);
            Box(enemy, 1, name.StartsWith("Car") ? 2 : 1, true);
            Add<GunObject>(Make("Gun", 0.6f, 0, enemy));
            mapPrefabs.Add(enemy);
        }
        for (int i = 0; i < 3; i++)
            mapPrefabs.Add(Engine.Prefab(Sprite(i == 0 ? "deadEnemy" : "deadEnemy " + i)));
        tire = Engine.Prefab(Sprite("Tire"));
        Engine.Scene("StartScene", StartScene);
        Engine.Scene("GlobalMap", GlobalMap);
        Engine.Scene("Bank", Bank);
        Engine.Scene("EndGame", EndGame);
        Engine.Load("StartScene");
    }

    static void StartScene() {
        Add<GameSettings>(Make("GameSettings"));
        GameObject start = Make("StartGame");
        Add<AudioSource>(start);
        Add<StartGame>(start, s => {
            s.Button = Make("Button");
            s.Loading = Sprite("Loading");
            s.Intro = Sprite("Intro");
        });
    }

    static void GlobalMap() {
        GameObject camera = Camera();
        Add<AimCursor>(camera, a => a.cursorTexture = new Texture2D(33, 33));
        Add<TestCamersControl>(camera, t => t.MainCamera = camera.transform);
        Zoom zoom = Add<Zoom>(camera, z => {
            z.Near = 1;
            z.Far = 0.5f;
        });
        Hud();
        zoom.HeroObgj = Player(-4.5f, 7.4f);
        GameObject parked = Sprite("ParkedCar", -4.5f, 4.4f);
        parked.tag = "EmptyCar";
        Body(parked, 0).isKinematic = true;
        Box(parked, 1, 2, false);
        GameObject testCar = Sprite("TestCar");
        Body(testCar, 0);
        Add<CarController>(testCar, c => c.speed = 3);
        Add<BulletCollection>(Make("BulletCollection"));
        Add<EnemyGenerator>(Make("EnemyGenerator"));
        Add<TrashMan>(Make("TrashMan"), t => t.prefabs.AddRange(mapPrefabs));

        Vector3[] banks = {new Vector3(12, 14), new Vector3(-16, -8), new Vector3(14, -16)};
        int[] stock = {300, 500, 1000};
        GameObject bankGroup = Make("Banks");
        for (int i = 0; i < banks.Length; i++) {
            GameObject bank = Sprite("Bank " + (i + 1), banks[i].x, banks[i].y, bankGroup);
            Transform exit = Make("ExitPoint", 0, -4, bank).transform;
            Add<GlobalMapBank>(bank, b => {
                b.SceneName = "Bank";
                b.ExitPoint = exit;
                b.dollarsCount = stock[i];
            });
            GameObject door = Make("Door", 0, -2, bank);
            Box(door, 1.5f, 1, true);
            Add<EnterRoomTrigger>(door);
        }
        Add<Banks>(bankGroup, b => {
            b.Arrow = Sprite("Arrow");
            b.Player = GameObject.Find("PlayerCombined");
            b.MinActiveTime = 20;
            b.MaxActiveTime = 40;
        });

        // A grid of nodes, two units apart; the ground under the banks is not walkable.
        Add<Pathfinder2D>(Make("Pathfinder2D"), p => {
            for (int x = -40; x <= 40; x += 2)
                for (int y = -40; y <= 40; y += 2) {
                    var node = new Node {position = new Vector3(x, y)};
                    node.walkable = Array.TrueForAll(banks, b => Vector3.Distance(b, node.position) > 4);
                    p.Map.Add(node);
                }
        });
    }

    static void Bank() {
        Camera();
        Hud();
        Player(0, -3);
        Add<BulletCollection>(Make("BulletCollection"));
        Add<TrashMan>(Make("TrashMan"), t => t.prefabs.Add(bullet));
        for (int i = 0; i < 2; i++) {
            GameObject machine = Sprite("Bankomat " + (i + 1), i == 0 ? -3 : 3, 2);
            Box(machine, 1, 1, true);
            Add<exchangeCurrency>(machine);
        }
        GameObject door = Sprite("Door", 0, -6);
        Box(door, 2, 1, true);
        Add<ExitRoomTrigger>(door);
    }

    static void EndGame() {
        var sounds = new Dictionary<string, GameObject>();
        foreach (string name in new[] {"driving", "ending", "beep1", "beep2", "beep3", "shot", "explode", "aAA", "final"})
            Add<AudioSource>(sounds[name] = Make(name + "Sound"));
        GameObject comics = Make("EndComics");
        foreach (string panel in new[] {"final 1", "final 2", "final 3", "final 4", "Black", "final 5", "final 6", "final 7", "final 8"})
            Sprite(panel, 0, 0, comics);
        Add<EndComics>(comics, e => {
            e.drivingSound = sounds["driving"];
            e.endingSound = sounds["ending"];
            e.beep1Sound = sounds["beep1"];
            e.beep2Sound = sounds["beep2"];
            e.beep3Sound = sounds["beep3"];
            e.shotSound = sounds["shot"];
            e.explodeSound = sounds["explode"];
            e.aAASound = sounds["aAA"];
            e.finalSound = sounds["final"];
        });
    }

    static GameObject Camera() {
        GameObject camera = Make("Main Camera", 0, 0, tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        return camera;
    }

    // Made before the player, so that HUD.Start runs before HeroController.Start.
    static void Hud() {
        Add<HUD>(Make("newHUD"), h => {
            h.mp4Sprite = new Sprite();
            h.ak47Sprite = new Sprite();
            h.m4Sprite = new Sprite();
        });
        GameObject panel = Make("HUDpanel", 0, 0, GameObject.Find("newHUD"));
        Add<Image>(Make("GunImage", 0, 0, panel));
        foreach (string text in new[] {"bulletCountText", "dollarCountText", "rublCountText"})
            Add<Text>(Make(text, 0, 0, panel));
        Add<Slider>(Make("HealthBar", 0, 0, panel));
    }

    static GameObject Player(float x, float y) {
        GameObject player = Make("PlayerCombined", x, y, tag: "Player");
        GameObject hero = Sprite("Hero", 0, 0, player), car = Sprite("Car", 0, 0, player);
        Add<AudioSource>(hero);
        Add<AudioSource>(car).mute = true;
        Add<GunObject>(Make("Gun", 0, -0.6f, player));
        Add<HeroController>(player, h => {
            h.HeroSprite = hero;
            h.CarSprite = car;
            h.TirePrefab = tire;
        });
        Body(player, 5);
        Box(player, 1, 1, false);
        return player;
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged") {
        var go = new GameObject(name) {tag = tag};
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Sprite(string name, float x = 0, float y = 0, GameObject parent = null) {
        GameObject go = Make(name, x, y, parent);
        Add<SpriteRenderer>(go);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component {
        var component = go.AddComponent<T>();
        inspector?.Invoke(component);
        return component;
    }

    static Rigidbody2D Body(GameObject go, float drag) => Add<Rigidbody2D>(go, b => b.drag = drag);

    static void Box(GameObject go, float width, float height, bool trigger) => Add<BoxCollider2D>(go, b => {
        b.size = new Vector2(width, height);
        b.isTrigger = trigger;
    });
}
