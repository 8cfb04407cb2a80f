/*
 * Tests single game classes in small scenes built by TestScene.Load instead of whole game scenes:
 * ship lives, wave layers, encounters, upgrades, screen shake, the demo board, the coroutine
 * service and saved bindings. The builder passed to Load runs when the scene starts, so locals it
 * assigns are set only once Load has returned. PlaceShip makes the main camera first and then
 * places the ship at (0, -1).
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissingClassesTests
{
    static Player PlaceShip()
    {
        Prefabs.MainCamera();
        return Prefabs.Place(Prefabs.Ship, 0f, -1f).GetComponent<Player>();
    }

    [Fact]
    public void DamageCostsALifeOutsideIFramesAndTheLastEndsTheRun()
    {
        Player player = null;
        TestScene.Load(() =>
        {
            player = PlaceShip();
            new GameObject("Score").AddComponent<PlayerScore>();
        });
        // An empty Title scene gives the death a scene to load.
        EngineHost.RegisterScene("Title", () => { });
        Harness.Run(0.1f);
        Object.FindObjectOfType<PlayerScore>().AddToScore(120f);

        // The first hit takes a life. A second hit at once lands in invulnerability and changes
        // nothing.
        player.gameObject.SendMessage("Damage");
        Assert.Equal(2, player.lives);
        player.gameObject.SendMessage("Damage", 1f);
        Assert.Equal(2, player.lives);
        Assert.True(player.GetPlayerHasIFrames());

        // Waits of 1.7 s outlast the invulnerability, so the next two hits count, and the third
        // counted hit kills the ship.
        Harness.Run(1.7f);
        player.gameObject.SendMessage("Damage");
        Harness.Run(1.7f);
        player.gameObject.SendMessage("Damage");
        Assert.True(player.GetIsDead());
        // The 120 added earlier is saved on death, and Title is active 3.1 s later.
        Assert.Equal("120", PlayerPrefs.GetString("mostRecentScore"));
        Harness.Run(3.1f);
        Assert.Equal("Title", EngineHost.ActiveScene);
    }

    [Fact]
    public void AWaveServiceCountsItsLayersUntilReset()
    {
        WaveServiceEasy service = null;
        TestScene.Load(() => service = new GameObject("Waves").AddComponent<WaveServiceEasy>());
        // The wave prefab has two child enemies. The layer counts as done only when both are
        // destroyed, and the layer object is then removed.
        service.waves.Add(EngineHost.Prefab("TestWave", () =>
        {
            GameObject root = new GameObject("Wave");
            new GameObject("Enemy A").transform.SetParent(root.transform);
            new GameObject("Enemy B").transform.SetParent(root.transform);
            return root;
        }));

        service.StartRandomNextWave();
        Harness.Run(0.1f);
        Assert.False(service.GetIsDone());
        GameObject layer = GameObject.Find("TestWave(Clone)");
        Object.Destroy(layer.transform.GetChild(0).gameObject);
        Harness.Run(0.1f);
        Assert.False(service.GetIsDone());
        Object.Destroy(layer.transform.GetChild(0).gameObject);
        Harness.Run(0.1f);
        Assert.True(service.GetIsDone());
        Assert.Equal(1, service.GetLayersCompleted());
        Assert.True(layer == null);

        service.ResetWaveStatus();
        Assert.False(service.GetIsDone());
        Assert.Equal(0, service.GetLayersCompleted());
    }

    [Fact]
    public void TheEncounterManagerAnswersNoneWithoutEncountersOrChance()
    {
        RandomEncounterManager manager = null;
        TestScene.Load(() => manager = new GameObject("Encounters").AddComponent<RandomEncounterManager>());
        manager.encounterChance = 100f;
        // Even at chance 100 the manager returns -1 with no encounters. With one encounter it
        // returns index 0, and at chance 0 it returns -1 again.
        Assert.Equal(-1, manager.PlayRandomEncounter());
        manager.encounters.Add(new GameObject("Encounter"));
        Assert.Equal(0, manager.PlayRandomEncounter());
        manager.encounterChance = 0f;
        Assert.Equal(-1, manager.PlayRandomEncounter());
    }

    [Fact]
    public void PixelsUpgradeTheShipAtEachThreshold()
    {
        Player player = null;
        PlayerLevelManager levels = null;
        TestScene.Load(() =>
        {
            player = PlaceShip();
            levels = new GameObject("Levels").AddComponent<PlayerLevelManager>();
        });
        Harness.Run(0.1f);
        // Nine upgrades keep one bullet and the tenth gives two. Fifteen more add no bullet but
        // shorten nextFire.
        for (int i = 0; i < 9; i++) levels.HandlePlayerUpgrade();
        Assert.Equal(1, player.GetBulletCount());
        levels.HandlePlayerUpgrade();
        Assert.Equal(2, player.GetBulletCount());
        float delay = player.nextFire;
        for (int i = 0; i < 15; i++) levels.HandlePlayerUpgrade();
        Assert.Equal(2, player.GetBulletCount());
        Assert.True(player.nextFire < delay);
    }

    [Fact]
    public void APriorityShakeIsNotCutByALesserOne()
    {
        GameObject camera = null;
        TestScene.Load(() => camera = Prefabs.MainCamera());
        Vector3 rest = camera.transform.position;
        ScreenShake shake = camera.GetComponent<ScreenShake>();
        shake.TriggerPriorityShake(1f, 0.1f);
        // The lesser shake does not cut the priority shake: the camera is still moved after 0.5 s
        // and back at rest after 1.1 s.
        shake.BeginShortestShake(0.01f);
        Harness.Run(0.5f);
        Assert.True(Vector3.Distance(camera.transform.position, rest) > 0.01f);
        Harness.Run(0.6f);
        Assert.Equal(rest, camera.transform.position);
        shake.TriggerShake(1f, 0.1f);
        // A normal shake is cut by the shortest shake, so the camera is at rest 0.2 s later.
        shake.BeginShortestShake(0.01f);
        Harness.Run(0.2f);
        Assert.Equal(rest, camera.transform.position);
    }

    [Fact]
    public void TheDemoBoardKeepsTheBestScoresInOrderInPlayerPrefs()
    {
        DemoLeaderboard board = null;
        TestScene.Load(() =>
        {
            board = new GameObject("Board").AddComponent<DemoLeaderboard>();
            // There are three texts but only two entries are kept. Scores are stored highest first
            // as "score,initials" joined by ';', 100 is dropped and the third text is empty.
            for (int i = 0; i < 3; i++) board.entryTexts.Add(new GameObject("Entry").AddComponent<Text>());
            board.maxEntries = 2;
        });
        board.AddNewScore("300", "BBB");
        board.AddNewScore("500", "AAA");
        board.AddNewScore("100", "CCC");
        Assert.Equal("500,AAA;300,BBB", PlayerPrefs.GetString(DemoLeaderboard.PrefsKey));
        Assert.Equal("1. AAA 500", board.entryTexts[0].text);
        Assert.Equal("", board.entryTexts[2].text);
    }

    [Fact]
    public void TheCoroutineServiceStopsARoutineItStarted()
    {
        TestScene.Load(() => { });
        int steps = 0;
        // Counts one step per frame forever. The same IEnumerator instance is passed to
        // StopCoroutine.
        IEnumerator Step()
        {
            while (true)
            {
                steps++;
                yield return null;
            }
        }
        IEnumerator routine = Step();
        CoroutineService.StartCoroutine(routine);
        Harness.Run(0.1f);
        CoroutineService.StopCoroutine(routine);
        int stoppedAt = steps;
        Harness.Run(0.1f);
        Assert.True(stoppedAt > 0);
        Assert.Equal(stoppedAt, steps);
    }

    [Fact]
    public void TheShipObeysTheBindingsSavedInPlayerPrefs()
    {
        string prefs = Path.GetTempFileName();
        // The prefs file is written before Load, so the ship reads Fire bound to Q at start. Z
        // then fires nothing and Q fires lasers.
        File.WriteAllText(prefs, "s\tCromeBindings\tFire\\tQ\n");
        Player player = null;
        TestScene.Load(() => player = PlaceShip(), prefs);
        Harness.Run(0.1f);
        Input.Press("Z");
        Harness.Run(0.2f);
        Assert.Empty(Object.FindObjectsOfType<Laser>());
        Input.Release("Z");
        Input.Press("Q");
        Harness.Run(0.2f);
        Assert.NotEmpty(Object.FindObjectsOfType<Laser>());
    }
}
