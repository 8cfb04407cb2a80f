/*
 * Plays each medium-tier boss (the squid, Gojin and Fel) through its phases in endless mode.
 * StartBossWave runs 6 s after Harness.StartBossWave, checks the WARNING and "Boss: name" log
 * lines, and returns the boss found by type. AssertShotsHurt fires from under the boss frame by
 * frame and checks the hit flash, health and bar. AssertDeathEndsTheBossWave checks what follows a
 * kill. Tests set health to an exact value with Damage(health - n), for example leaving 70, to
 * cross each phase threshold.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class MediumBossTests
{
    /// <summary>Endless mode with one boss wave and no random encounter, where every medium boss is
    /// the one <paramref name="pick"/> gives (the seed makes BossManager pick that boss's own entry,
    /// with its spawn point); runs until BossManager.GetNextBoss has spawned it.</summary>
    static T StartBossWave<T>(Func<BossManager, GameObject> pick, int seed) where T : Boss
    {
        Harness.StartBossWave(BossTier.Medium, pick, seed);
        Ship.lives = 99;
        Harness.Run(6f);
        Assert.True(Logged("WARNING"));
        T boss = UnityEngine.Object.FindObjectOfType<T>();
        Assert.True(Logged("Boss: " + boss.bossName));
        return boss;
    }

    /// <summary>Fires from under the boss for a while: it flashes, and the health bar follows its
    /// health.</summary>
    static void AssertShotsHurt(Boss boss, float maxHealth, float seconds)
    {
        // The material is read once; "flashed" is ORed over every frame, since one frame may miss
        // a flash.
        Material material = boss.GetComponent<SpriteRenderer>().material;
        bool flashed = false;
        Input.Press("Z");
        for (float t = 0f; t < seconds; t += EngineHost.FrameTime)
        {
            // The ship follows the boss's x each frame, because the boss moves while it is fired
            // on.
            Ship.transform.position = new Vector3(boss.transform.position.x, -1.031f, 0f);
            EngineHost.Step();
            flashed |= material.GetFloat("_FlashAmount") == 1f;
        }
        Input.Release("Z");
        Assert.True(flashed);
        // Health between 1 and max - 1 means the shots hurt the boss without killing it.
        Assert.InRange(boss.health, 1f, maxHealth - 1f);
        Assert.Equal(boss.health / maxHealth, Hud.Bar, 3);
    }

    /// <summary>Its death: the score and pixels at once, explosions, then the boss gone and the
    /// endless waves on.</summary>
    static void AssertDeathEndsTheBossWave(Boss boss, float score, float deathTime)
    {
        Assert.True(boss.isDead);
        // Uses >= because other kills during the fight may add to the score.
        Assert.True(Hud.Score >= score);
        Assert.True(Count("SmallEnergyPickup(Clone)") > 0);
        Harness.Run(1f);
        Assert.Contains(EngineHost.LiveObjects(), o => o.name.StartsWith("Explosion"));
        Assert.Equal(0f, Hud.Bar);
        // Unity's bool conversion on a destroyed object gives false, so !boss waits for it to be
        // removed.
        RunUntil(() => !boss, deathTime);
        RunUntil(() => Logged("WAVE 1"), 2f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheSquidBossBecomesItsFinalFormBelowThirtyPercentAndDiesWithIt()
    {
        SquidBoss squid = StartBossWave<SquidBoss>(m => m.calamaro, 1);
        AssertShotsHurt(squid, 250f, 2f);
        Assert.Equal(8, Count("Pink Eye(Clone)"));

        // Leaving 70 of 250 health puts the squid below 30 percent, which is 75.
        squid.Damage(squid.health - 70f);
        // The final form takes the squid as a child, and it starts with the squid's 70 health.
        RunUntil(() => squid.transform.parent != null, 12f);
        SquidBossFinalForm form = squid.GetComponentInParent<SquidBossFinalForm>();
        Assert.Equal(70f, form.health);
        Harness.Run(0.5f);
        // Half a second later the 8 Pink Eyes have become 32, with two fog spawners.
        Assert.Equal(32, Count("Pink Eye(Clone)"));
        Assert.Equal(2, Count("Fog Spawner(Clone)"));
        Assert.True(HitBy("UBHSpread") > 0);

        float score = Hud.Score;
        // Killing the form kills the squid, and the form itself is destroyed.
        form.Damage(70f);
        AssertDeathEndsTheBossWave(squid, score + squid.score, 11f);
        Assert.False(form);
    }

    [Fact]
    public void GojinGoesThroughItsThreePhasesAndDies()
    {
        LaughingDevil devil = StartBossWave<LaughingDevil>(m => m.gojin, 4);
        AssertShotsHurt(devil, 100f, 4f);
        RunUntil(() => Count("LaughingDevilClone(Clone)") == 1, 5f);

        // Leaving 85 of 100 health leads to Phase2 and a second clone; leaving 55 leads to Phase3.
        devil.Damage(devil.health - 85f);
        RunUntil(() => devil.phase == "Phase2", 15f);
        RunUntil(() => Count("LaughingDevilClone(Clone)") == 2, 5f);
        Assert.True(HitBy("UBHSpread") > 0);

        devil.Damage(devil.health - 55f);
        RunUntil(() => devil.phase == "Phase3", 15f);
        // In phase 3 the left hand gets its collider and is detached from its parent.
        RunUntil(() => devil.leftHand.GetComponent<Collider2D>().enabled, 5f);
        Assert.Null(devil.leftHand.transform.parent);
        Assert.Equal(1, Count("Demon Fire(Clone)"));
        RunUntil(() => Count("UBHSpread(Clone)") > 0, 5f);

        float score = Hud.Score;
        // Damage to the left hand equal to the devil's health ends the devil, and the right hand
        // is destroyed too.
        devil.leftHand.Damage(devil.health);
        AssertDeathEndsTheBossWave(devil, score + devil.score, 6f);
        Assert.False(devil.rightHand);
    }

    [Fact]
    public void GojinKilledInItsFirstPhaseStopsThereAndDies()
    {
        LaughingDevil devil = StartBossWave<LaughingDevil>(m => m.gojin, 4);
        RunUntil(() => devil.GetComponent<Collider2D>().enabled, 5f);
        Harness.Run(1.5f);
        Vector3 position = devil.transform.position;
        float score = Hud.Score;
        // A kill in phase 1 freezes Gojin where it is for 4 s, with no change of phase, and adds
        // its score exactly once.
        devil.Damage(devil.health);
        Harness.Run(4f);
        Assert.Equal(position, devil.transform.position);
        Assert.Equal("Phase1", devil.phase);
        Assert.Equal(score + devil.score, Hud.Score);
        RunUntil(() => !devil, 2f);
        RunUntil(() => Logged("WAVE 1"), 2f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void GojinsVortexTurnsFromTheShipByItsOffset()
    {
        StartQuiet().transform.position = new Vector3(-1f, -1f, 0f);
        GameObject vortex = UnityEngine.Object.Instantiate(Prefabs.SwirlingVortex, new Vector3(1f, 1f, 0f), Quaternion.identity);
        Harness.Run(0.1f);
        // 225 degrees is the direction from the vortex at (1, 1) to the ship at (-1, -1); the test
        // expects 32 degrees more, within 0.01.
        Assert.Equal(225f + 32f, vortex.transform.eulerAngles.z, 0.01f);
    }

    [Fact]
    public void FelSwitchesToItsLegsAtTwoHundredAndFiftyAndDies()
    {
        Fel fel = StartBossWave<Fel>(m => m.fel, 7);
        // Fel cannot be hit until its collider is turned on; by then 150 wisps exist.
        Assert.False(fel.GetComponent<Collider2D>().enabled);
        RunUntil(() => fel.GetComponent<Collider2D>().enabled, 20f);
        Assert.Equal(150, UnityEngine.Object.FindObjectsOfType<Wisp>().Length);
        // The scythe attack: each scythe spins up once it has faded in, and is thrown.
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<FelsScythe>().Any(s => s.GetComponent<Rigidbody2D>().velocity != Vector2.zero), 10f);
        AssertShotsHurt(fel, 500f, 3f);

        // Leaving 250 of 500 health brings two feet, clears the wisps and builds 44 leg pieces.
        fel.Damage(fel.health - 250f);
        RunUntil(() => Count("FelFoot(Clone)") == 2, 40f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Wisp>());
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<FelLeg>().Length == 44, 10f);
        Assert.True(HitBy("UBHSpread") > 0);

        float score = Hud.Score;
        fel.Damage(fel.health);
        AssertDeathEndsTheBossWave(fel, score + fel.score, 10f);
        // Fel's death removes every leg piece.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<FelLeg>());
    }
}
