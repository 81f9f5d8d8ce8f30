/*
 * Checks game rules through the statically imported Play helpers. Each test starts a scene, holds
 * or releases inputs, runs for bounded counts and then asserts on named scene objects, enemies,
 * hero state or GameSettings values. The two car tests first call EnterTheParkedCar, which leaves
 * the hero in the car with S released.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The rules and branches that the jobs rest on.
public class RuleTests {
    [Fact]
    public void ReleasingFire1ResetsTheSpreadAndABulletVanishesPastItsRange() {
        Start("GlobalMap");
        Run(160);
        Aim(new Vector3(10, 7.4f));
        Hold("Fire1");
        float widest = 0;
        for (int i = 0; i < 100; i++) {
            Run(1);
            foreach (GameObject bullet in Named("bullet"))
                widest = System.Math.Max(widest, Mathf.Abs(((bullet.transform.rotation.eulerAngles.z + 180)%360) - 180));
        }
        Assert.True(widest > 1.5f);
        Hold("Fire1", false);
        Run(40);
        Hold("Fire1");
        Run(1);
        Hold("Fire1", false);
        Transform shot = Named("bullet").Single().transform;
        Facing(0, shot.rotation.eulerAngles.z);
        // The shot must still be active after 34 runs and gone within 4 more, so this bounds its
        // lifetime from both sides.
        Run(34);
        Assert.True(shot.gameObject.activeSelf);
        Assert.True(RunUntil(() => !shot.gameObject.activeSelf, 4));
    }

    [Fact]
    public void EnemiesNeverAppearOnUnwalkableNodesAndFarOnesGo() {
        Start("GlobalMap", 40);
        Run(1);
        Find("EnemyGenerator").GetComponent<EnemyGenerator>().generateTime = 0;
        Vector3 bank = Find("Bank 1").transform.position;
        HeroAt(bank - new Vector3(0, 13.333f/1.5f));
        Run(120);
        Assert.Equal(40, Enemies.Count);
        // The ring radius is 13.333/1.5, about 8.889, with a 0.05 tolerance. All 40 enemies must
        // lie on it.
        Enemy[] ring = Enemies.Where(e => Mathf.Abs(Vector3.Distance(e.transform.position, Hero.transform.position) - 13.333f/1.5f) < 0.05f).ToArray();
        Assert.Equal(40, ring.Length);
        Assert.All(ring, e => Assert.True(Pathfinder2D.Instance.FindClosestNode(e.transform.position).walkable));
        HeroAt(Hero.transform.position + new Vector3(40, 0));
        Run(1);
        Assert.All(ring, e => Assert.False(e.gameObject.activeSelf));
        // Once every node is unwalkable, the Enemies list must be empty after 5 runs.
        Pathfinder2D.Instance.Map.ForEach(node => node.walkable = false);
        Run(5);
        Assert.Empty(Enemies);
    }

    static void EnterTheParkedCar() {
        Start("GlobalMap");
        Run(1);
        Hold("S");
        // S is released afterwards so the braking test's own Hold("S") starts from a released key.
        Assert.True(RunUntil(() => Hero.IsInCar, 100));
        Hold("S", false);
    }

    [Fact]
    public void BrakingAbove07OfTopSpeedLeavesSkidMarksForThreeSeconds() {
        EnterTheParkedCar();
        Hold("W");
        Assert.True(RunUntil(() => Hero.currentSpeed == Hero.ForwardSpeed, 60));
        Hold("W", false);
        Hold("S");
        Run(30);
        Assert.InRange(Named("Tire(Clone)").Count, 14, 15);
        Hold("S", false);
        Run(150);
        Assert.Empty(Named("Tire(Clone)"));
    }

    [Fact]
    public void RammingHurtsAnEnemyOnlyFrom07OfTopSpeed() {
        EnterTheParkedCar();
        // Spawns an enemy 2 units above the hero, in the hero's current x column.
        Enemy Ahead() {
            var enemy = TrashMan.spawn("Enemy").GetComponent<Enemy>();
            enemy.initPosition(new[] {Hero.transform.position.x, Hero.transform.position.y + 2});
            return enemy;
        }
        Hold("W");
        Run(25);
        Hold("W", false);
        Enemy slow = Ahead();
        Run(30);
        Assert.True(slow.gameObject.activeSelf);
        // The slow enemy is removed so only the fast one can be hit in the second pass.
        TrashMan.despawn(slow.gameObject);
        Hold("W");
        Assert.True(RunUntil(() => Hero.currentSpeed == Hero.ForwardSpeed, 60));
        Enemy fast = Ahead();
        Assert.True(RunUntil(() => !fast.gameObject.activeSelf, 30));
        // The exact ruble total after the fast ram is asserted as 9100.
        Assert.Equal(9100, Hero.RublCount);
    }

    [Fact]
    public void HoldingExactlyTheCostOfABatchChangesNothing() {
        Start("Bank");
        Run(1);
        Hero.RublCount = GameSettings.Instance.exhangeRate*GameSettings.Instance.dollarsForSecond;
        HeroAt(Find("Bankomat 2").transform.position);
        Run(40);
        Assert.Equal(0, Hero.DollarCount);
        Assert.Equal(300, GameSettings.Instance.dollarsInBankomat);
    }

    [Fact]
    public void ThePistolWalksFasterAndShowsTheImagesOwnSprite() {
        Start("GlobalMap");
        // The default weapon is set after Start and before the first Run. The test then expects
        // walk speed 3 and no override sprite on GunImage.
        GameSettings.Instance.defaultWeaponType = WeaponManager.WeaponType.PISTOL;
        Run(1);
        Assert.Equal(3, Hero.WalkSpeed);
        Assert.Null(Find("GunImage").GetComponent<Image>().overrideSprite);
    }
}
