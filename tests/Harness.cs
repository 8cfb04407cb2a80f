// Test helpers: each test starts a fresh run through the start program's own scene builders, with
// its PlayerPrefs in a temporary file and the log collected instead of printed.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    /// <summary>Starts <paramref name="scene"/> with empty PlayerPrefs (or the given file's).</summary>
    public static void Start(string scene, int seed = 1, string prefsFile = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsFile ?? Path.GetTempFileName());
        Environment.SetEnvironmentVariable("STEAM_LEADERBOARDS_PATH", Path.GetTempFileName());
        EngineHost.Output = null;
        Game.Start(scene, seed);
    }

    /// <summary>Runs the frames for <paramref name="seconds"/> of game time.</summary>
    public static void Run(float seconds) => EngineHost.Run(seconds);

    /// <summary>Holds a key or pad control for one frame, then runs on for <paramref name="after"/>
    /// seconds.</summary>
    public static void Press(string control, float after = 0.1f)
    {
        Input.Press(control);
        EngineHost.Step();
        Input.Release(control);
        Run(after);
    }

    /// <summary>Runs in tenths of a second until <paramref name="done"/> (asserted), for <paramref name="seconds"/> at most.</summary>
    public static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0f; !done() && t < seconds; t += 0.1f) Run(0.1f);
        Assert.True(done());
    }

    /// <summary>Whether a log line ends in "] " and <paramref name="line"/>.</summary>
    public static bool Logged(string line) => EngineHost.Log.Any(l => l.EndsWith("] " + line));

    /// <summary>How many live objects are named <paramref name="name"/>.</summary>
    public static int Count(string name) => EngineHost.LiveObjects().Count(o => o.name == name);

    /// <summary>Whether a live object is named <paramref name="name"/>.</summary>
    public static bool Live(string name) => EngineHost.LiveObjects().Any(o => o.name == name);

    /// <summary>The ship.</summary>
    public static Player Ship => UnityEngine.Object.FindObjectOfType<Player>();

    /// <summary>Puts a <paramref name="bullet"/> on the ship, out of its invulnerability; returns the lives lost.</summary>
    public static int HitBy(string bullet)
    {
        RunUntil(() => !Ship.GetPlayerHasIFrames() && Live(bullet + "(Clone)"), 10f);
        int lives = Ship.lives;
        GameObject.Find(bullet + "(Clone)").transform.position = Ship.transform.position;
        Run(0.1f);
        return lives - Ship.lives;
    }

    /// <summary>Endless mode's scene with its director held back, so that a test places what it
    /// needs; returns the ship.</summary>
    public static Player StartQuiet()
    {
        Start("Final Endless Mode");
        UnityEngine.Object.FindObjectOfType<EndlessMode>().enabled = false;
        Player ship = Ship;
        ship.lives = 99;
        Run(0.1f);
        return ship;
    }

    /// <summary>Starts endless mode on a boss wave, no encounter, every boss of <paramref name="tier"/> the picked one and none below.</summary>
    public static void StartBossWave(BossTier tier, Func<BossManager, GameObject> boss, int seed)
    {
        Start("Final Endless Mode", seed);
        EndlessMode endless = UnityEngine.Object.FindObjectOfType<EndlessMode>();
        endless.waves = new[] { "boss", "loop" };
        if (tier > BossTier.Easy) endless.easyBossesToSpawn = 0;
        if (tier > BossTier.Medium) endless.medBossesToSpawn = 0;
        endless.GetComponentInChildren<RandomEncounterManager>().encounters.Clear();
        BossManager manager = endless.GetComponentInChildren<BossManager>();
        GameObject picked = boss(manager);
        if (tier == BossTier.Easy) manager.buddy = manager.ogre = manager.vaktern = picked;
        if (tier == BossTier.Medium) manager.calamaro = manager.gojin = manager.fel = picked;
        if (tier == BossTier.Hard) manager.deathComet = manager.theHive = picked;
    }
}

/// <summary>BossManager's tiers of bosses.</summary>
public enum BossTier { Easy, Medium, Hard }

/// <summary>Reads the HUD: the score and the boss health bar's fill.</summary>
public static class Hud
{
    /// <summary>The score's text.</summary>
    public static string ScoreText => GameObject.Find("Score").GetComponent<Text>().text;

    /// <summary>The score as a number.</summary>
    public static float Score => float.Parse(ScoreText);

    /// <summary>How full the boss health bar is.</summary>
    public static float Bar => UnityEngine.Object.FindObjectOfType<BossHealthBar>().bar.fillAmount;
}

public static class TestScene
{
    /// <summary>Loads a scene built by <paramref name="build"/> (for the classes that a game scene
    /// holds), with a fresh engine and empty PlayerPrefs.</summary>
    public static void Load(System.Action build, string prefsFile = null)
    {
        EngineHost.RegisterScene("Test", build);
        Harness.Start("Test", prefsFile: prefsFile);
    }
}
