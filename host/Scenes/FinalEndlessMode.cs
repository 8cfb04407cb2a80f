// "Final Endless Mode": the endless mode director with its wave services, the boss manager with
// its warnings, music and bosses, the random encounters, and the play scene's shared objects.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The scripted waves: every case EndlessMode knows, the hardcore start at the 13th
    /// entry, and "loop" last, which hands over to the endless waves.</summary>
    public static readonly string[] EndlessWaves =
    {
        "easy", "double easy", "medium", "boss", "easy medium", "double medium", "boss", "hard",
        "easy hard", "boss", "easy easy hard", "medium hard", "medium", "boss", "double hard", "hard",
        "boss", "medium hard", "boss", "loop",
    };

    [Scene("Final Endless Mode")]
    static void FinalEndlessMode()
    {
        PlayScene();

        GameObject director = Make("EndlessMode");
        director.AddComponent<WaveServiceEasy>().waves = Prefabs.EasyWaves;
        director.AddComponent<WaveServiceMedium>().waves = Prefabs.MediumWaves;
        director.AddComponent<WaveServiceHard>().waves = Prefabs.HardWaves;
        var endless = director.AddComponent<EndlessMode>();
        endless.startingWave = "AllWaves";
        endless.waves = EndlessWaves;
        endless.music = Prefabs.Sound(director, "Endless Theme", 120f, true);

        GameObject bosses = Make("BossManager", director.transform);
        var bossManager = bosses.AddComponent<BossManager>();
        bossManager.bossMusic = Prefabs.Sound(bosses, "Boss Theme", 90f);
        bossManager.shortShaftTransition = Prefabs.Sound(bosses, "Short Shaft Transition", 4f);
        bossManager.customTrack = Prefabs.Sound(bosses, "Custom Boss Track", 90f);
        Prefabs.Bosses(bossManager);

        GameObject warnings = MakeUI("BossWarning", bosses.transform);
        var bossWarning = warnings.AddComponent<BossWarning>();
        bossWarning.waveText = MakeText("Wave", warnings.transform);
        bossWarning.warningText = MakeText("Warning", warnings.transform, "WARNING");
        bossWarning.bossNameText = MakeText("Boss Name", warnings.transform);
        bossWarning.warningSound = Prefabs.Sound(warnings, "Warning Siren", 2f);
        endless.bossWarning = bossWarning;

        GameObject encounters = Make("RandomEncounterManager", director.transform);
        var encounterManager = encounters.AddComponent<RandomEncounterManager>();
        encounterManager.encounters = Prefabs.Encounters;
        encounterManager.warningSound = Prefabs.Sound(encounters, "Encounter Warning", 2f);
    }
}
