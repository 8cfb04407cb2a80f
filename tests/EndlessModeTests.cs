/*
 * Tests endless mode's wave director in the "Final Endless Mode" scene. StartEndless cuts each
 * wave service to one bat wave and turns off random encounters, so a wave ends only when the test
 * kills its enemies. KillEnemies sends 999 damage to every object tagged Enemy, and ClearWaves
 * repeats that every half second of game time. The tests read "WAVE n" and "waveStrength n" log
 * lines, spawned clones, the HUD, PlayerPrefs and the active scene. The hardcore test turns normal
 * endless mode back on in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Harness;

public class EndlessModeTests
{
    /// <summary>
    /// With no arguments the scene's own wave script stays. Otherwise the given entries (such as
    /// "easy" or "loop") replace it. All overrides go on the live components after Harness.Start
    /// has built the scene.
    /// </summary>
    static EndlessMode StartEndless(params string[] waves)
    {
        Harness.Start("Final Endless Mode");
        EndlessMode endless = Object.FindObjectOfType<EndlessMode>();
        if (waves.Length > 0) endless.waves = waves;
        // Only the bat waves, whose enemies go at once when killed, so that the steps show.
        endless.GetComponent<WaveServiceEasy>().waves = Only(Prefabs.EasyWaves, "Bat Pair");
        endless.GetComponent<WaveServiceMedium>().waves = Only(Prefabs.MediumWaves, "Bat Row");
        endless.GetComponent<WaveServiceHard>().waves = Only(Prefabs.HardWaves, "Bat Swarm");
        // No random encounter between the steps (EncounterTests brings them).
        endless.GetComponentInChildren<RandomEncounterManager>().encounterChance = 0f;
        return endless;
    }

    /// <summary>
    /// Keeps only prefabs whose name matches exactly; if none match, the wave service gets an empty
    /// list.
    /// </summary>
    static List<GameObject> Only(List<GameObject> waves, string name) => waves.FindAll(w => w.name == name);

    static void KillEnemies()
    {
        // Only objects tagged at this moment are hit; enemies that spawn later are missed, so
        // ClearWaves calls this again after each half second.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            enemy.SendMessage("Damage", 999f);
    }

    /// <summary>Plays on for the given time, killing every enemy as soon as it can be hit.</summary>
    static void ClearWaves(float seconds)
    {
        // For example, seconds = 2 gives four runs of 0.5 s, each followed by a kill pass, so an
        // enemy can live up to half a second after it spawns.
        for (float t = 0f; t < seconds; t += 0.5f)
        {
            Harness.Run(0.5f);
            KillEnemies();
        }
    }

    [Fact]
    public void ScriptedWavesPlayInOrderWithTheirWarningsThenTheEndlessWaves()
    {
        StartEndless("easy", "medium", "hard", "loop");
        Harness.Run(4f);
        Assert.True(Logged("WAVE 1"));
        // After 4 s the first warning is logged and the Bat Pair from the easy service is on
        // screen.
        Assert.NotNull(GameObject.Find("Bat Pair(Clone)"));
        Harness.Run(4f);
        // With no kills, 4 more seconds bring no "WAVE 2", so a scripted wave waits for its
        // enemies rather than a timer.
        Assert.False(Logged("WAVE 2"));
        // Each pass kills the current wave. Within 1 s the next warning is logged, and 3 s later
        // that wave's bat clone exists.
        foreach (var (warning, wave) in new[] { ("WAVE 2", "Bat Row(Clone)"), ("WAVE 3", "Bat Swarm(Clone)") })
        {
            KillEnemies();
            Harness.Run(1f);
            Assert.True(Logged(warning));
            Harness.Run(3f);
            Assert.NotNull(GameObject.Find(wave));
        }
        // Clearing the hard wave moves the script on to "loop", whose first wave is logged as WAVE
        // 4 and brings enemies within 8 s.
        ClearWaves(2f);
        Assert.True(Logged("WAVE 4"));
        Harness.Run(8f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void ADoubleWaveWaitsForBothLayers()
    {
        StartEndless("double easy", "loop");
        Harness.Run(4f);
        // One kill pass clears only the first layer of the double wave, so 4 s later WAVE 2 has
        // still not come.
        KillEnemies();
        Harness.Run(4f);
        Assert.False(Logged("WAVE 2"));
        // ClearWaves keeps killing while the second layer spawns, and only once both are gone is
        // WAVE 2 logged.
        ClearWaves(8f);
        Assert.True(Logged("WAVE 2"));
    }

    [Fact]
    public void EndlessWavesGrowStrongerEveryFiveWaves()
    {
        StartEndless("loop");
        // 90 s of clearing reaches strength 3 but not 4, and a further 150 s reaches 4.
        ClearWaves(90f);
        Assert.True(Logged("waveStrength 3"));
        Assert.False(Logged("waveStrength 4"));
        ClearWaves(150f);
        Assert.True(Logged("waveStrength 4"));
    }

    [Fact]
    public void HardcoreStartsAtTheThirteenthEntryWithNoEasyBoss()
    {
        // Hardcore is set on a throwaway ApplicationSettings before the scene starts, so
        // EndlessMode reads it at start.
        new GameObject("Settings").AddComponent<ApplicationSettings>().StartHardcoreEndlessMode();
        try
        {
            StartEndless();
            Harness.Run(4f);
            // Entry 12, the thirteenth, is "medium", so a Bat Row rather than a Bat Pair shows
            // that the run began there.
            Assert.Equal("medium", Scenes.EndlessWaves[12]);
            Assert.NotNull(GameObject.Find("Bat Row(Clone)"));
            GameObject boss = Object.FindObjectOfType<BossManager>().GetNextBoss();
            // The next boss must be one of these three clones, so no easy-tier boss is queued.
            Assert.Contains(boss.name, new[] { "SquidBoss(Clone)", "LaughingDevil(Clone)", "Fel(Clone)" });
        }
        finally
        {
            new GameObject("Settings").AddComponent<ApplicationSettings>().StartEndlessMode();
        }
    }

    [Fact]
    public void StartPausesAndResumesTheGame()
    {
        StartEndless("easy", "loop");
        Harness.Run(5f);
        GameObject bat = GameObject.FindGameObjectsWithTag("Enemy")[0];
        // One Return press pauses, and the Paused overlay becomes active.
        Harness.Press("Return");
        Assert.True(Object.FindObjectOfType<PauseManager>().isPaused);
        Assert.True(GameObject.Find("Paused").activeInHierarchy);
        Vector3 pausedAt = bat.transform.position;
        float pausedTime = Time.time;
        // Two seconds of frames while paused leave both the bat's position and Time.time
        // unchanged.
        Harness.Run(2f);
        Assert.Equal(pausedAt, bat.transform.position);
        Assert.Equal(pausedTime, Time.time);
        Harness.Press("Return");
        Assert.False(Object.FindObjectOfType<PauseManager>().isPaused);
        // After a second Return and one second of play, the bat has moved again.
        Harness.Run(1f);
        Assert.NotEqual(pausedAt, bat.transform.position);
    }

    [Fact]
    public void KillsScoreAndTheLastLifeLostReturnsToTheTitleWithTheScoreStored()
    {
        StartEndless("easy", "loop");
        // Registers an empty Title scene when none exists, so the load at game over has a target.
        if (!EngineHost.HasScene("Title")) EngineHost.RegisterScene("Title", () => { });
        Harness.Run(5f);
        KillEnemies();
        Harness.Run(1f);
        // Killing the first easy wave's bats scores 200.
        Assert.Equal("200", Hud.ScoreText);
        GameObject ship = GameObject.Find("Player");
        // Three hits 2 s apart, each spacing longer than the ship's invulnerability after a hit,
        // use up the ship's lives.
        for (int i = 0; i < 3; i++)
        {
            ship.SendMessage("Damage");
            Harness.Run(2f);
        }
        // On death the score is stored in PlayerPrefs and uploaded to the regular Steam board
        // before the scene changes; Title follows 2 s later.
        Assert.Equal("200", PlayerPrefs.GetString("mostRecentScore"));
        Assert.Equal(200, Steam.SteamLeaderboards.GetTopEntries(Steam.SteamLeaderboards.Regular, 1)[0].score);
        Harness.Run(2f);
        Assert.Equal("Title", EngineHost.ActiveScene);
    }

    [Fact]
    public void DeathsExplodeAndShakeTheCameraOverAScrollingBackground()
    {
        StartEndless("easy", "loop");
        Harness.Run(4f);
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        Vector3 rest = camera.transform.position;
        GameObject stars = Object.FindObjectsOfType<Lightspeed>()[0].gameObject;
        float starsAt = stars.transform.position.y;
        // One tenth of a second after this explosion, explosion objects exist, the camera is off
        // its rest position and the stars have scrolled down to a lower y.
        Object.FindObjectOfType<ExplosionManager>().SpawnExplosion(Vector3.zero, 3, 0.2f);
        Harness.Run(0.1f);
        Assert.Contains(EngineHost.LiveObjects(), o => o.name.StartsWith("Explosion"));
        Assert.NotEqual(rest, camera.transform.position);
        Assert.True(stars.transform.position.y < starsAt);
        Assert.NotEmpty(Object.FindObjectsOfType<Planet>());
        Assert.NotEmpty(Object.FindObjectsOfType<FallingObject>());
    }
}
