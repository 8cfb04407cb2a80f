// Test helpers: each test starts a fresh run through the start program's own scene builders, with
// its PlayerPrefs in a temporary file and the log collected instead of printed.
using System;
using System.IO;
using UnityEngine;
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
