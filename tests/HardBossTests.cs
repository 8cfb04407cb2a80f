/*
 * Plays the two hard-tier bosses, the Death Comet and the Hive, through whole fights in endless
 * mode. StartBossWave puts the chosen prefab in both hard boss slots through Harness.StartBossWave
 * and gives the ship 99 lives. Tests push health past each phase with direct Damage calls, wait on
 * RunUntil with time limits, and use HitBy to check that a named bullet costs exactly one life.
 * Each fight ends by checking pickups, explosions, the HUD score, the restored post-processing or
 * WAVE 1, and no logged exceptions. A separate test builds the comet's swords in a quiet scene to
 * check which way their bullets trail.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;
using static Harness;

public class HardBossTests
{
    /// <summary>Starts endless mode on a boss wave whose hard tier brings only the chosen boss,
    /// with a ship that outlives the fight.</summary>
    static Player StartBossWave(Func<BossManager, GameObject> boss, int seed)
    {
        Harness.StartBossWave(BossTier.Hard, boss, seed);
        // Lives are set after the scene has made the ship; 99 keeps HitBy checks and stray bullets
        // from ending the run.
        Ship.lives = 99;
        return Ship;
    }

    /// <summary>Holds fire for a second from under <paramref name="x"/>.</summary>
    static void FireFrom(Player ship, float x)
    {
        // A y of -1 keeps the ship at the bottom under the target's x; Z is the default fire key.
        ship.transform.position = new Vector3(x, -1f, 0f);
        Input.Press("Z");
        Harness.Run(1f);
        Input.Release("Z");
    }

    [Fact]
    public void TheDeathCometFliesInFightsThroughItsThreePhasesAndItsDeathEndsTheBossWave()
    {
        Player ship = StartBossWave(manager => manager.deathComet, 1);
        RunUntil(() => Logged("Boss: Death Comet"), 25f);
        Assert.True(Logged("WARNING"));
        GameObject boss = GameObject.Find("DeathCometManager(Clone)");
        // The fighting comet is the one whose realDeathComet reference is empty.
        DeathComet comet = UnityEngine.Object.FindObjectsOfType<DeathComet>().Single(c => !c.realDeathComet);
        // Waits until eight Skulls exist and the intro object is gone before firing.
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<Skull>().Length == 8 && !Live("DeathCometIntro(Clone)"), 3f);

        FireFrom(ship, comet.transform.position.x);
        // The comet starts at 600 health, and the bar shows health / 600 to three decimal places.
        Assert.True(comet.health < 600f);
        Assert.Equal(comet.health / 600f, Hud.Bar, 3);
        Assert.Equal(1, HitBy("UBHSpread"));

        // After firing, health is below 600, so 200 more damage puts it below 400, and phase 2
        // must follow within 10 s.
        comet.Damage(200f);
        RunUntil(() => comet.phase == 2, 10f);
        RunUntil(() => Live("Spearhead(Clone)") && Live("Tentacle(Clone)"), 3f);
        Assert.True(Live("PsychedelicParticleManager(Clone)"));
        Spearhead spearhead = UnityEngine.Object.FindObjectOfType<Spearhead>();
        // Three damage kills the spearhead: 0.2 s later it still exists with the Animator's isDead
        // set, and it is destroyed within 0.3 s more.
        spearhead.Damage(3f);
        Harness.Run(0.2f);
        Assert.True(spearhead != null && spearhead.GetComponent<Animator>().GetBool("isDead"));
        RunUntil(() => spearhead == null, 0.3f);
        GameObject tentacle = GameObject.Find("Tentacle(Clone)");
        // Hitting only the last node with 1 damage removes the whole tentacle within 3 s.
        tentacle.GetComponentsInChildren<TentacleNode>().Last().Damage(1f);
        Harness.Run(3f);
        Assert.True(tentacle == null);

        // Another 100 damage leads to the second post-processing profile and a torso detached from
        // its parent.
        comet.Damage(100f);
        PostProcessVolume volume = Camera.main.GetComponent<PostProcessVolume>();
        RunUntil(() => volume.profile == comet.deathCometProfileTwo, 15f);
        Assert.Null(comet.torso.transform.parent);
        float health = comet.health;
        // With no further damage from the test, health must fall by at least 5 within 4 s while
        // the gun appears.
        RunUntil(() => comet.health <= health - 5f, 4f);
        Assert.True(Live("DeathCometGun(Clone)"));

        // Killing the comet gives pickups and explosions at once; after the manager is gone the
        // score reads 1500 and the profile is back to "Default".
        comet.Damage(comet.health);
        Harness.Run(0.1f);
        Assert.True(Live("SmallEnergyPickup(Clone)"));
        Assert.Contains(EngineHost.LiveObjects(), o => o.name.StartsWith("Explosion"));
        RunUntil(() => boss == null, 5f);
        Assert.Equal("1500", Hud.ScoreText);
        Assert.Equal("Default", volume.profile.name);
        RunUntil(() => Logged("WAVE 1"), 10f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheDeathCometsSwordsTrailTheirBulletsBehindThem()
    {
        // StartQuiet turns the director off, so only these swords and the ship at (-1, -1) are in
        // play.
        StartQuiet().transform.position = new Vector3(-1f, -1f, 0f);
        DeathComet comet = Prefabs.DeathCometBoss.GetComponent<DeathCometManager>().deathComet
            .GetComponent<DeathComet>().realDeathComet.GetComponent<DeathComet>();
        GameObject sword = UnityEngine.Object.Instantiate(comet.cross.GetComponent<DeathCometCross>().sword, new Vector3(1f, 1.5f, 0f), Quaternion.identity);
        GameObject tinySword = UnityEngine.Object.Instantiate(comet.deathCometTinySword, new Vector3(1f, 1.5f, 0f), Quaternion.Euler(0f, 0f, 200f));
        Harness.Run(0.1f);
        // The tiny sword does not move until StartTinySwordMovement is called.
        tinySword.GetComponent<DeathCometSwordProjectile>().StartTinySwordMovement();
        Harness.Run(0.2f);
        foreach (GameObject flying in new[] { sword, tinySword })
        {
            Vector2 heading = flying.GetComponent<Rigidbody2D>().velocity.normalized;
            // Turning up by the random shot's centre angle gives the direction its bullets go.
            Vector2 trail = Quaternion.Euler(0f, 0f, flying.GetComponentInChildren<UbhRandomShot>().m_randomCenterAngle) * Vector3.up;
            // A dot product below -0.99 means within about 8 degrees of opposite to the sword's
            // heading.
            Assert.True(Vector2.Dot(heading, trail) < -0.99f, flying.name);
        }
    }

    [Fact]
    public void TheHiveSendsItsSwarmThenBreaksOpenForTheQueenWhoseDeathEndsTheBossWave()
    {
        Player ship = StartBossWave(manager => manager.theHive, 3);
        RunUntil(() => Live("TheHive(Clone)"), 8f);
        Assert.True(Logged("WARNING"));
        GameObject boss = GameObject.Find("TheHive(Clone)");
        TheHive hive = boss.GetComponent<TheHive>();
        // The hive's manager places it at y = 2.5.
        Assert.Equal(2.5f, boss.transform.position.y);
        RunUntil(() => Live("WorkerBee(Clone)") && Live("Wasp(Clone)"), 6f);
        Assert.Equal(1, HitBy("HiveStinger"));
        WorkerBee bee = UnityEngine.Object.FindObjectOfType<WorkerBee>();
        bee.Damage(3f);
        // Three damage kills a worker bee, and since the score was 0, the HUD equals that bee's
        // score.
        Assert.Equal(bee.score, Hud.Score);
        // Each tenth of a second, kills every living wasp whose collider is on, up to 40 s, until
        // the boss name is logged.
        RunUntil(() =>
        {
            foreach (Wasp wasp in UnityEngine.Object.FindObjectsOfType<Wasp>())
                if (!wasp.isDead && wasp.GetComponent<CircleCollider2D>().enabled) wasp.Damage(999f);
            return Logged("Boss: The Hive");
        }, 40f);

        FireFrom(ship, 0f);
        HiveSegment[] segments = boss.GetComponentsInChildren<HiveSegment>();
        // A second of fire from x = 0 brings at least one segment below 30 health.
        Assert.Contains(segments, segment => segment.health < 30f);
        foreach (HiveSegment segment in segments.Take(7)) segment.Damage(999f);
        // After seven segments are destroyed the bar reads 240 / 450, about 0.533, and the hive is
        // in phase 2.
        Assert.Equal(240f / 450f, Hud.Bar, 3);
        Assert.Equal(2, hive.currentPhase);
        RunUntil(() => Live("TheQueen(Clone)"), 10f);
        Assert.True(Live("Hive Fragments(Clone)"));
        TheQueen queen = UnityEngine.Object.FindObjectOfType<TheQueen>();
        Assert.Equal(1, HitBy("HiveStinger"));
        // 999 damage kills the queen at once and drops a pickup; when the hive object is gone the
        // score reads 2400.
        queen.Damage(999f);
        Assert.True(Live("SmallEnergyPickup(Clone)"));
        RunUntil(() => boss == null, 6f);
        Assert.Equal("2400", Hud.ScoreText);
        RunUntil(() => Logged("WAVE 1"), 10f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
