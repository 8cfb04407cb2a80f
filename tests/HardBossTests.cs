using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class HardBossTests
{
    /// <summary>Starts endless mode on a boss wave whose hard tier brings only the chosen boss,
    /// with a ship that outlives the fight.</summary>
    static Player StartBossWave(Func<BossManager, GameObject> boss, int seed)
    {
        Harness.Start("Final Endless Mode", seed);
        EndlessMode endless = UnityEngine.Object.FindObjectOfType<EndlessMode>();
        endless.waves = new[] { "boss", "loop" };
        endless.easyBossesToSpawn = endless.medBossesToSpawn = 0;
        endless.GetComponentInChildren<RandomEncounterManager>().encounters.Clear();
        BossManager manager = endless.GetComponentInChildren<BossManager>();
        manager.deathComet = manager.theHive = boss(manager);
        Player ship = UnityEngine.Object.FindObjectOfType<Player>();
        ship.lives = 99;
        return ship;
    }

    static bool Logged(string line) => EngineHost.Log.Any(l => l.EndsWith("] " + line));

    static float Bar => GameObject.Find("Bar").GetComponent<Image>().fillAmount;

    static string Score => GameObject.Find("Score").GetComponent<Text>().text;

    static bool Live(string name) => EngineHost.LiveObjects().Any(o => o.name == name);

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0f; !done() && t < seconds; t += 0.25f) Harness.Run(0.25f);
        Assert.True(done());
    }

    /// <summary>Holds fire for a second from under <paramref name="x"/>.</summary>
    static void FireFrom(Player ship, float x)
    {
        ship.transform.position = new Vector3(x, -1f, 0f);
        Input.Press("Z");
        Harness.Run(1f);
        Input.Release("Z");
    }

    /// <summary>Puts the ship in the way of a bullet of the given prefab: it costs a life.</summary>
    static void HitBy(Player ship, string bullet)
    {
        RunUntil(() => !ship.GetPlayerHasIFrames() && Live(bullet + "(Clone)"), 10f);
        int lives = ship.lives;
        ship.transform.position = GameObject.Find(bullet + "(Clone)").transform.position;
        Harness.Run(0.1f);
        Assert.Equal(lives - 1, ship.lives);
    }

    [Fact]
    public void TheDeathCometFliesInFightsThroughItsThreePhasesAndItsDeathEndsTheBossWave()
    {
        Player ship = StartBossWave(manager => manager.deathComet, 1);
        RunUntil(() => Logged("Boss: Death Comet"), 25f);
        Assert.True(Logged("WARNING"));
        GameObject boss = GameObject.Find("DeathCometManager(Clone)");
        DeathComet comet = UnityEngine.Object.FindObjectsOfType<DeathComet>().Single(c => !c.realDeathComet);
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<Skull>().Length == 8 && !Live("DeathCometIntro(Clone)"), 3f);

        FireFrom(ship, comet.transform.position.x);
        Assert.True(comet.health < 600f);
        Assert.Equal(comet.health / 600f, Bar, 3);
        HitBy(ship, "UBHSpread");

        comet.Damage(200f);
        RunUntil(() => comet.phase == 2, 10f);
        RunUntil(() => Live("Spearhead(Clone)") && Live("Tentacle(Clone)"), 3f);
        Assert.True(Live("PsychedelicParticleManager(Clone)"));
        GameObject tentacle = GameObject.Find("Tentacle(Clone)");
        tentacle.GetComponentsInChildren<TentacleNode>().Last().Damage(1f);
        Harness.Run(3f);
        Assert.True(tentacle == null);

        comet.Damage(100f);
        PostProcessVolume volume = Camera.main.GetComponent<PostProcessVolume>();
        RunUntil(() => volume.profile == comet.deathCometProfileTwo, 15f);
        Assert.Null(comet.torso.transform.parent);
        float health = comet.health;
        RunUntil(() => comet.health <= health - 5f, 4f);
        Assert.True(Live("DeathCometGun(Clone)"));

        comet.Damage(comet.health);
        Harness.Run(0.1f);
        Assert.True(Live("SmallEnergyPickup(Clone)"));
        Assert.Contains(EngineHost.LiveObjects(), o => o.name.StartsWith("Explosion"));
        RunUntil(() => boss == null, 5f);
        Assert.Equal("1500", Score);
        Assert.Equal("Default", volume.profile.name);
        RunUntil(() => Logged("WAVE 1"), 10f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheHiveSendsItsSwarmThenBreaksOpenForTheQueenWhoseDeathEndsTheBossWave()
    {
        Player ship = StartBossWave(manager => manager.theHive, 3);
        RunUntil(() => Live("TheHive(Clone)"), 8f);
        Assert.True(Logged("WARNING"));
        GameObject boss = GameObject.Find("TheHive(Clone)");
        TheHive hive = boss.GetComponent<TheHive>();
        Assert.Equal(2.5f, boss.transform.position.y);
        RunUntil(() => Live("WorkerBee(Clone)") && Live("Wasp(Clone)"), 6f);
        HitBy(ship, "HiveStinger");
        RunUntil(() =>
        {
            foreach (Wasp wasp in UnityEngine.Object.FindObjectsOfType<Wasp>())
                if (!wasp.isDead && wasp.GetComponent<CircleCollider2D>().enabled) wasp.Damage(999f);
            return Logged("Boss: The Hive");
        }, 40f);

        FireFrom(ship, 0f);
        HiveSegment[] segments = boss.GetComponentsInChildren<HiveSegment>();
        Assert.Contains(segments, segment => segment.health < 30f);
        foreach (HiveSegment segment in segments.Take(7)) segment.Damage(999f);
        Assert.Equal(240f / 450f, Bar, 3);
        Assert.Equal(2, hive.currentPhase);
        RunUntil(() => Live("TheQueen(Clone)"), 10f);
        Assert.True(Live("Hive Fragments(Clone)"));
        TheQueen queen = UnityEngine.Object.FindObjectOfType<TheQueen>();
        HitBy(ship, "HiveStinger");
        queen.Damage(999f);
        Assert.True(Live("SmallEnergyPickup(Clone)"));
        RunUntil(() => boss == null, 6f);
        Assert.Equal("2300", Score);
        RunUntil(() => Logged("WAVE 1"), 10f);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
