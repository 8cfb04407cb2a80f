using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MediumBossTests
{
    /// <summary>Endless mode with one boss wave and no random encounter, where every medium boss is
    /// the one <paramref name="pick"/> gives (the seed makes BossManager pick that boss's own entry,
    /// with its spawn point); runs until BossManager.GetNextBoss has spawned it.</summary>
    static T StartBossWave<T>(Func<BossManager, GameObject> pick, int seed) where T : Boss
    {
        Harness.Start("Final Endless Mode", seed);
        EndlessMode endless = UnityEngine.Object.FindObjectOfType<EndlessMode>();
        endless.waves = new[] { "boss", "loop" };
        endless.easyBossesToSpawn = 0;
        endless.GetComponentInChildren<RandomEncounterManager>().encounters.Clear();
        BossManager manager = endless.GetComponentInChildren<BossManager>();
        manager.calamaro = manager.gojin = manager.fel = pick(manager);
        Ship.lives = 99;
        Harness.Run(6f);
        Assert.True(Logged("WARNING"));
        T boss = UnityEngine.Object.FindObjectOfType<T>();
        Assert.True(Logged("Boss: " + boss.bossName));
        return boss;
    }

    static Player Ship => GameObject.Find("Player").GetComponent<Player>();

    static bool Logged(string line) => EngineHost.Log.Any(l => l.EndsWith("] " + line));

    static float Score() => float.Parse(GameObject.Find("Score").GetComponent<UnityEngine.UI.Text>().text);

    static float HealthBar() => GameObject.Find("Bar").GetComponent<UnityEngine.UI.Image>().fillAmount;

    static int Count(string name) => EngineHost.LiveObjects().Count(o => o.name == name);

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += 0.1f) Harness.Run(0.1f);
        Assert.True(done());
    }

    /// <summary>Fires from under the boss for a while: it flashes, and the health bar follows its
    /// health.</summary>
    static void AssertShotsHurt(Boss boss, float maxHealth, float seconds)
    {
        Material material = boss.GetComponent<SpriteRenderer>().material;
        bool flashed = false;
        Input.Press("Z");
        for (float t = 0f; t < seconds; t += EngineHost.FrameTime)
        {
            Ship.transform.position = new Vector3(boss.transform.position.x, -1.031f, 0f);
            EngineHost.Step();
            flashed |= material.GetFloat("_FlashAmount") == 1f;
        }
        Input.Release("Z");
        Assert.True(flashed);
        Assert.InRange(boss.health, 1f, maxHealth - 1f);
        Assert.Equal(boss.health / maxHealth, HealthBar(), 3);
    }

    /// <summary>Puts the ship (out of its invulnerability) on one of the bullets named
    /// <paramref name="bullet"/>; true if that cost a life.</summary>
    static bool HitBy(string bullet)
    {
        RunUntil(() => !Ship.GetPlayerHasIFrames() && Count(bullet + "(Clone)") > 0, 10f);
        int lives = Ship.lives;
        Ship.transform.position = EngineHost.LiveObjects().First(o => o.name == bullet + "(Clone)").transform.position;
        Harness.Run(0.05f);
        return Ship.lives < lives;
    }

    /// <summary>Its death: the score and pixels at once, explosions, then the boss gone and the
    /// endless waves on.</summary>
    static void AssertDeathEndsTheBossWave(Boss boss, float score, float deathTime)
    {
        Assert.True(boss.isDead);
        Assert.True(Score() >= score);
        Assert.True(Count("SmallEnergyPickup(Clone)") > 0);
        Harness.Run(1f);
        Assert.Contains(EngineHost.LiveObjects(), o => o.name.StartsWith("Explosion"));
        Assert.Equal(0f, HealthBar());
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

        squid.Damage(squid.health - 70f);
        RunUntil(() => squid.transform.parent != null, 12f);
        SquidBossFinalForm form = squid.GetComponentInParent<SquidBossFinalForm>();
        Assert.Equal(70f, form.health);
        Harness.Run(0.5f);
        Assert.Equal(32, Count("Pink Eye(Clone)"));
        Assert.Equal(2, Count("Fog Spawner(Clone)"));
        Assert.True(HitBy("UBHSpread"));

        float score = Score();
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

        devil.Damage(devil.health - 85f);
        RunUntil(() => devil.phase == "Phase2", 15f);
        RunUntil(() => Count("LaughingDevilClone(Clone)") == 2, 5f);
        Assert.True(HitBy("UBHSpread"));

        devil.Damage(devil.health - 55f);
        RunUntil(() => devil.phase == "Phase3", 15f);
        RunUntil(() => devil.leftHand.GetComponent<Collider2D>().enabled, 5f);
        Assert.Null(devil.leftHand.transform.parent);
        Assert.Equal(1, Count("Demon Fire(Clone)"));
        RunUntil(() => Count("UBHSpread(Clone)") > 0, 5f);

        float score = Score();
        devil.leftHand.Damage(devil.health);
        AssertDeathEndsTheBossWave(devil, score + devil.score, 6f);
        Assert.False(devil.rightHand);
    }

    [Fact]
    public void FelSwitchesToItsLegsAtTwoHundredAndFiftyAndDies()
    {
        Fel fel = StartBossWave<Fel>(m => m.fel, 7);
        Assert.False(fel.GetComponent<Collider2D>().enabled);
        RunUntil(() => fel.GetComponent<Collider2D>().enabled, 20f);
        Assert.Equal(150, UnityEngine.Object.FindObjectsOfType<Wisp>().Length);
        // The scythe attack: each scythe spins up once it has faded in, and is thrown.
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<FelsScythe>().Any(s => s.GetComponent<Rigidbody2D>().velocity != Vector2.zero), 10f);
        AssertShotsHurt(fel, 500f, 3f);

        fel.Damage(fel.health - 250f);
        RunUntil(() => Count("FelFoot(Clone)") == 2, 40f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Wisp>());
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<FelLeg>().Length == 44, 10f);
        Assert.True(HitBy("UBHSpread"));

        float score = Score();
        fel.Damage(fel.health);
        AssertDeathEndsTheBossWave(fel, score + fel.score, 10f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<FelLeg>());
    }
}
