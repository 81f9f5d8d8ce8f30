/*
 * Each test drives the example game through the Play helpers. It starts a fresh world in a scene,
 * holds keys and aims the pointer through Input, steps whole frames with Run or RunUntil, and then
 * checks scene objects found by name or tag. The expected values are frame counts, positions
 * within 0.05 and angles within a degree unless a test passes another tolerance. A change to the
 * engine's step or to the game's timings therefore moves these windows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// One test a job of the game, through the example's scenes.
public class JobTests {
    [Fact]
    public void StartButtonFadesTheLoadingPlaysTheIntroAndLoadsTheMap() {
        // The commands write their log to this writer, so scene loads are read from its text; the
        // final check expects that text to end with "scene GlobalMap".
        var output = new StringWriter();
        var commands = new Commands(output);
        commands.Run("send StartGame Begin");
        // Find only matches active scene objects, so the button must be gone or inactive right
        // after the send.
        Assert.Null(Find("Button"));
        commands.Run("run 60");
        Assert.Equal(0, Find("Loading").GetComponent<SpriteRenderer>().color.a);
        Assert.True(Find("StartGame").GetComponent<AudioSource>().isPlaying);
        commands.Run("run 600");
        // The map must not load within 660 frames but must load within 720, which pins the intro's
        // length between those two counts.
        Assert.DoesNotContain("GlobalMap", output.ToString());
        commands.Run("run 60");
        Assert.EndsWith("scene GlobalMap", output.ToString().Trim());
    }

    [Fact]
    public void HeroStartsAtTheSpawnWalksAtTheWeaponsSpeedAndFacesThePointer() {
        Start("GlobalMap");
        Run(1);
        Near(GameSettings.Instance.GlobalMapSpawnPosition, Hero.transform.position);
        Assert.Equal(WeaponManager.getWalkSpeed(WeaponManager.WeaponType.AK47), Hero.WalkSpeed);
        Aim(new Vector3(0, 1000));
        Hold("D");
        Run(50);
        // This assumes the spawn's x is -4.5 and that 50 frames with D held move the hero by
        // exactly one WalkSpeed.
        Near(-4.5f + Hero.WalkSpeed, Hero.transform.position.x);
        Vector3 toPointer = new Vector3(0, 1000) - Hero.transform.position;
        // The expected heading is the pointer direction's angle plus 90; for example, a pointer
        // straight above the hero gives 90 + 90 = 180 degrees.
        Facing(Mathf.Atan2(toPointer.y, toPointer.x)*Mathf.Rad2Deg + 90, Hero.transform.rotation.eulerAngles.z);
        Vector3 from = Hero.transform.position;
        // D is still held, so this run is diagonal; the check is on distance only, so diagonal
        // travel must also cover one WalkSpeed in 50 frames.
        Hold("W");
        Run(50);
        Near(Hero.WalkSpeed, Vector3.Distance(from, Hero.transform.position));
    }

    [Fact]
    public void Fire1ShootsAtTheWeaponsRateOnlyOnceReloadedAndReloadsAnEmptyMagazine() {
        Start("GlobalMap");
        Aim(new Vector3(10, 7.4f));
        Hold("Fire1");
        Run(140);
        // No bullet appears in the first 140 frames but one does within 20 more, which brackets
        // when the first shot is allowed.
        Assert.Empty(Named("bullet"));
        Assert.True(RunUntil(() => Named("bullet").Count > 0, 20));
        Assert.Equal(29, Hero.heroGun.CurrentBulletCount);
        Run(50);
        // From 29, the next 50 frames must fire 8 or 9 shots; the range allows one frame of slack.
        Assert.InRange(Hero.heroGun.CurrentBulletCount, 20, 21);
        Assert.True(RunUntil(() => Hero.heroGun.CurrentBulletCount == 0, 200));
        Run(100);
        // A count between 1 and 29 after 100 frames means the reload refills gradually, and the
        // magazine must be full at 30 within 60 more frames.
        Assert.InRange(Hero.heroGun.CurrentBulletCount, 1, 29);
        Assert.True(RunUntil(() => Hero.heroGun.CurrentBulletCount == 30, 60));
    }

    [Fact]
    public void HeroBulletsKillAnEnemyNewOrPooledInThreeHitsForItsRewardAndCorpse() {
        Start("GlobalMap", 1);
        RunUntil(() => Enemies.Count == 1, 60);
        // Dropping the maximum to 0 after the first enemy appears keeps any other enemy from
        // spawning during the test.
        Find("EnemyGenerator").GetComponent<EnemyGenerator>().maxEnemies = 0;
        Enemy enemy = Enemies[0];
        Run(160);
        HeroAt(enemy.transform.position + new Vector3(0, -3));
        Assert.Equal(3, ShotsToKill(enemy));
        Assert.Equal(9100, Hero.RublCount);
        // A name ending in "y" maps to "deadEnemy"; otherwise the last character is appended, so
        // "Enemy 2" gives "deadEnemy 2".
        string corpse = enemy.name.EndsWith("y") ? "deadEnemy" : "deadEnemy " + enemy.name[^1];
        Near(enemy.transform.position, Named(corpse).Single().transform.position);

        // Spawning by the dead enemy's name must hand back the same GameObject from the pool, and
        // it must again take three shots, so its health has to be reset on reuse.
        Assert.Same(enemy.gameObject, TrashMan.spawn(enemy.name));
        enemy.initPosition(new[] {Hero.transform.position.x + 3, Hero.transform.position.y});
        Assert.Equal(3, ShotsToKill(enemy));
    }

    [Fact]
    public void EnemiesAppearOnARingAroundTheHeroUpToTheirMaximum() {
        Start("GlobalMap", 3);
        Run(300);
        Assert.Equal(3, Enemies.Count);
        // Every enemy must sit at 13.333 / 1.5, about 8.89 units, from the hero.
        foreach (Enemy enemy in Enemies)
            Near(13.333f/1.5f, Vector3.Distance(enemy.transform.position, Hero.transform.position));
    }

    [Fact]
    public void AnEnemyThatSeesTheHeroTurnsClosesInAndShootsHimUntilHeDies() {
        Start("GlobalMap", 1);
        RunUntil(() => Enemies.Count == 1, 60);
        Enemy enemy = Enemies[0];
        Run(200);
        HeroAt(enemy.transform.position + new Vector3(0, 5));
        Run(100);
        Assert.InRange(Vector3.Distance(enemy.transform.position, Hero.transform.position), 0, 3);
        // With the hero 5 units straight above, the enemy must face 90 degrees, within 10.
        Facing(90, enemy.transform.rotation.eulerAngles.z, 10);
        Assert.InRange(Hero.HeroLive, 1, 996);
        // Health must have dropped to at most 996 and be a multiple of 4, so it falls in steps of
        // 4; setting it to 4 leaves exactly one such step before EndGame loads.
        Assert.Equal(0, Hero.HeroLive%4);
        Hero.HeroLive = 4;
        Assert.True(RunUntil(() => Application.loadedLevelName == "EndGame", 100));
    }

    [Fact]
    public void TouchingAParkedCarDrivesItAndSpaceLeavesItBehindForASecond() {
        Start("GlobalMap");
        Run(1);
        Hold("S");
        Assert.True(RunUntil(() => Hero.IsInCar, 100));
        Hold("S", false);
        // Entering the car removes the parked car object from the active scene.
        Assert.Null(Find("ParkedCar"));
        Assert.True(Hero.HeroSprite.GetComponent<AudioSource>().mute);
        Assert.False(Hero.CarSprite.GetComponent<AudioSource>().mute);
        Hold("Space");
        Run(1);
        Hold("Space", false);
        Assert.False(Hero.IsInCar);
        // One frame of Space must leave exactly one object tagged EmptyCar behind.
        Assert.Single(Engine.SceneObjects, o => o.tag == "EmptyCar");
        Run(45);
        Assert.False(Hero.IsInCar);
        // Without moving, the hero stays out for more than 45 frames but re-enters within 55.
        Assert.True(RunUntil(() => Hero.IsInCar, 10));

        float y = Hero.transform.position.y;
        Hold("W");
        // Speed is compared with ==, so it must reach the cap exactly rather than only approach
        // it.
        Assert.True(RunUntil(() => Hero.currentSpeed == Hero.ForwardSpeed, 60));
        Assert.True(Hero.transform.position.y > y + 1);
    }

    [Fact]
    public void ZoomGoesFromNearAtRestTowardFarWithSpeed() {
        Start("GlobalMap");
        Run(2);
        Transform camera = Find("Main Camera").transform;
        Near(Vector3.one, camera.localScale);
        Hero.currentSpeed = Hero.ForwardSpeed/2;
        Run(1);
        // Half the forward speed must give a scale of 0.75 after a single frame, so the zoom
        // follows speed without easing over several frames.
        Near(new Vector3(0.75f, 0.75f, 0.75f), camera.localScale);
    }

    [Fact]
    public void HudShowsTheHerosCountsHealthAndWeapon() {
        Start("GlobalMap");
        Run(1);
        Hero.RublCount = 9100;
        Hero.DollarCount = 50;
        Hero.HeroLive = 900;
        // One frame lets the HUD pick up the counts set above.
        Run(1);
        Text Text(string name) => Find(name).GetComponent<Text>();
        Assert.Equal("9100", Text("rublCountText").text);
        Assert.Equal("50", Text("dollarCountText").text);
        Assert.Equal(Hero.heroGun.CurrentBulletCount.ToString(), Text("bulletCountText").text);
        Assert.Equal(900, Find("HealthBar").GetComponent<Slider>().value);
        // The weapon image must show the HUD's AK47 sprite, the weapon whose walk speed the hero
        // starts with.
        Assert.Same(Find("newHUD").GetComponent<HUD>().ak47Sprite, Find("GunImage").GetComponent<Image>().overrideSprite);
    }

    [Fact]
    public void OneBankIsActiveAtATimeAnotherAfterTheTimerAndTheArrowPointsAtIt() {
        Start("GlobalMap");
        var banks = Find("Banks").GetComponent<Banks>();
        // With both times at 1, a switch to another bank comes within the 60 frames run below.
        banks.MinActiveTime = banks.MaxActiveTime = 1;
        GlobalMapBank[] all = banks.GetComponentsInChildren<GlobalMapBank>();
        Run(3);
        GlobalMapBank first = all.Single(b => b.IsActive);
        HeroAt(first.transform.position - new Vector3(6, 0));
        Run(1);
        Transform arrow = banks.Arrow.transform;
        Facing(270, arrow.rotation.eulerAngles.z);
        // With the bank 6 units to the right, the arrow must face 270 degrees and sit 1 unit right
        // of the hero.
        Near(Hero.transform.position + new Vector3(1, 0), arrow.position);
        Run(60);
        Assert.NotSame(first, all.Single(b => b.IsActive));
    }

    [Fact]
    public void TheActiveBanksDoorLeadsToItsRoomAndTheRoomsDoorBackToItsExitPoint() {
        Start("GlobalMap");
        var banks = Find("Banks").GetComponent<Banks>();
        // Times of 1000 keep the same bank active for the whole test.
        banks.MinActiveTime = banks.MaxActiveTime = 1000;
        Run(3);
        GlobalMapBank[] all = banks.GetComponentsInChildren<GlobalMapBank>();
        GlobalMapBank active = all.Single(b => b.IsActive), inactive = all.First(b => !b.IsActive);
        HeroAt(inactive.ExitPoint.position);
        Hold("W");
        Run(60);
        // Walking from an inactive bank's exit point must not load a room.
        Assert.Equal("GlobalMap", Application.loadedLevelName);
        Vector3 exit = active.ExitPoint.position;
        HeroAt(exit);
        Assert.True(RunUntil(() => Application.loadedLevelName == "Bank", 60));
        Hold("W", false);
        // Entering the room copies the active bank's dollarsCount into the machine's stock.
        Assert.Equal(active.dollarsCount, GameSettings.Instance.dollarsInBankomat);
        Hold("S");
        Assert.True(RunUntil(() => Application.loadedLevelName == "GlobalMap", 150));
        Hold("S", false);
        Run(1);
        // Walking out with S must put the hero back at the exit point he entered from, within
        // 0.05.
        Near(exit, Hero.transform.position);
    }

    [Fact]
    public void AMachineChangesRoublesToDollarsEvery03SecondsUntilItsStockIsGone() {
        Start("Bank");
        Text dollars = Find("dollarCountText").GetComponent<Text>();
        Run(1);
        HeroAt(Find("Bankomat 1").transform.position);
        Run(16);
        Assert.Equal(50, Hero.DollarCount);
        // After 16 frames at the machine, the hero must hold 50 dollars and have paid 750 roubles,
        // 15 × 50, from 9000.
        Assert.Equal(9000 - 15*50, Hero.RublCount);
        Assert.Equal(Color.green, dollars.color);
        Assert.True(RunUntil(() => GameSettings.Instance.dollarsInBankomat == 0, 100));
        Assert.Equal(300, Hero.DollarCount);
        Run(20);
        // The dollar text is green while the machine trades and black 20 frames after its stock of
        // 300 is gone.
        Assert.Equal(Color.black, dollars.color);
    }

    [Fact]
    public void A1000DollarsWinLoadsTheEndGame() {
        Start("GlobalMap");
        Run(1);
        Hero.DollarCount = 1000;
        Run(1);
        // Reaching 1000 dollars must load EndGame within one frame.
        Assert.Equal("EndGame", Application.loadedLevelName);
    }

    [Fact]
    public void EndComicsShowItsPanelsInOrderWithTheirSoundsThenGoBackToTheStart() {
        Start("EndGame");
        Run(1);
        // Every object whose name ends in "Sound" is captured at the start, so later checks see
        // their final state.
        AudioSource[] sounds = Engine.SceneObjects.Where(o => o.name.EndsWith("Sound")).Select(o => o.audio).ToArray();
        Assert.True(Find("drivingSound").audio.isPlaying);
        SpriteRenderer[] panels = Find("EndComics").GetComponent<EndComics>().GetComponentsInChildren<SpriteRenderer>();
        var faded = new System.Collections.Generic.List<string>();
        while (Application.loadedLevelName == "EndGame" && Time.time < 60) {
            // Each panel name is recorded the first time its alpha drops below 1, so the list ends
            // up in fade order and is compared with the children's order; the loop stops at 60
            // seconds of game time.
            faded.AddRange(panels.Where(p => p.color.a < 1 && !faded.Contains(p.name)).Select(p => p.name));
            Run(1);
        }
        Assert.Equal(panels.Select(p => p.name), faded);
        Assert.All(panels, p => Assert.Equal(0, p.color.a));
        // At the end only drivingSound has stopped, while every other sound must still be playing.
        Assert.Equal(new[] {"drivingSound"}, sounds.Where(s => !s.isPlaying).Select(s => s.name));
        Assert.Equal("StartScene", Application.loadedLevelName);
    }

    [Fact]
    public void TheAimCursorIsHeldAtTheTexturesCentre() {
        Start("GlobalMap");
        Run(1);
        Assert.Same(Find("Main Camera").GetComponent<AimCursor>().cursorTexture, Cursor.texture);
        Near(new Vector3(16, 16), Cursor.hotspot);
    }

    [Fact]
    public void TheCarControllerCarStartsAtTheSpawnAndDrivesWithTheKeysFacingItsHeading() {
        Start("GlobalMap");
        Run(1);
        Transform car = Find("TestCar").transform;
        Near(GameSettings.Instance.GlobalMapSpawnPosition, car.position);
        Hold("D");
        Run(50);
        Near(GameSettings.Instance.GlobalMapSpawnPosition + new Vector3(3, 0), car.position);
        // Fifty frames with D held move the car 3 units right, and it must face -90 degrees.
        Facing(-90, car.rotation.eulerAngles.z);
    }

    [Fact]
    public void TheTestCameraPansWithTheAxes() {
        Start("GlobalMap");
        Run(1);
        Transform camera = Find("Main Camera").transform;
        Vector3 from = camera.position;
        Hold("W");
        Hold("A");
        Run(50);
        // Holding W and A for 50 frames must pan the camera by (-1, 1).
        Near(from + new Vector3(-1, 1), camera.position);
    }

    [Fact]
    public void ClearingTheBulletCollectionDespawnsEveryBullet() {
        Start("GlobalMap");
        Run(160);
        Hold("Fire1");
        Run(20);
        Assert.NotEmpty(Named("bullet"));
        Find("BulletCollection").GetComponent<BulletCollection>().clear();
        // Clear removes every bullet at once, with no frame run in between.
        Assert.Empty(Named("bullet"));
    }
}
