/*
 * Plays levels of the arcade game through the harness, running simulated time and pressing keys,
 * then checks spawns, scene changes, the log and the static GameVarsObject values that carry
 * lives, score and level from one scene to the next. Timings are pinned by asserting just before
 * and just after a run length that adds up to a spawn time. Enemies are killed by name through
 * Kill.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArcadeLevelTests
{
    /// <summary>
    /// Sends Damage 999 to every live object with exactly this name, so the test relies on that
    /// amount killing it. The matches are copied with ToList first, so objects that the damage
    /// destroys or spawns do not disturb the loop. If nothing matches, nothing happens.
    /// </summary>
    static void Kill(string name)
    {
        foreach (GameObject go in EngineHost.LiveObjects().Where(g => g.name == name).ToList())
            go.SendMessage("Damage", 999f);
    }

    /// <summary>
    /// Registers an empty Title scene when none is known, so a level that ends by loading Title, as
    /// the squid heart's death does below, has a scene to load.
    /// </summary>
    static void StartWithTitle(string scene)
    {
        Harness.Start(scene);
        if (!EngineHost.HasScene("Title")) EngineHost.RegisterScene("Title", () => { });
    }

    [Fact]
    public void TheStageScoresInGameVarsObjectAndTheShipsDeathCostsALife()
    {
        Harness.Start("Menu");
        Harness.Press("Space");
        Harness.Run(5.5f);
        Assert.Equal("Game", EngineHost.ActiveScene);
        // No PlayerScore exists in the stage, so the score read below comes from GameVarsObject.
        Assert.Null(Object.FindObjectOfType<PlayerScore>());
        int lives = GameVarsObject.Lives;

        Harness.Run(4f);
        Kill("SpaceBug(Clone)");
        Harness.Run(0.5f);
        Assert.True(GameVarsObject.Score > 0);
        // A single Damage with no amount ends the ship's life: within 0.1 s the Score scene is
        // active, one life is gone and its Text shows the stage's score.
        GameObject.Find("Player").SendMessage("Damage");
        Harness.Run(0.1f);
        Assert.Equal("Score", EngineHost.ActiveScene);
        Assert.Equal(lives - 1, GameVarsObject.Lives);
        Assert.Equal(GameVarsObject.Score.ToString(), Object.FindObjectOfType<Score>().GetComponent<Text>().text);
    }

    [Fact]
    public void WhenNoCyclopsIsLeftTheSquidsCome()
    {
        Harness.Start("Game");
        Harness.Ship.lives = 99;
        Harness.Run(0.1f);
        Assert.Equal(3, Object.FindObjectsOfType<Cyclops1>().Length);
        Assert.Null(GameObject.Find("Squid(Clone)"));
        // A row cleared before the next one comes does not end the cyclops phase.
        Kill("Cyclops1(Clone)");
        Kill("Cyclops2(Clone)");
        Harness.Run(3.9f);
        Assert.Null(GameObject.Find("Squid(Clone)"));
        // At 8.1 s after the first kills, the cyclopes are killed again, and this time the phase
        // ends: a squid is present half a second later.
        Harness.Run(4.1f);
        Kill("Cyclops1(Clone)");
        Kill("Cyclops2(Clone)");
        Harness.Run(0.5f);
        Assert.NotNull(GameObject.Find("Squid(Clone)"));
        // Nor does a squid killed before the next one comes end the squid phase.
        Kill("Squid(Clone)");
        Harness.Run(0.5f);
        Assert.Null(GameObject.Find("Donut(Clone)"));
    }

    [Fact]
    public void NibiruHoldsItsLevelsShieldAndItsDeathMovesTheLevelOn()
    {
        // Levels 1 to 3 hold shields of 1 + 2 × level blocks, which is 3, 5 and 7. Nibiru's death
        // sets Level to level % 3 + 1, so 1 goes to 2, 2 to 3 and 3 back to 1, and it adds 200
        // points only once.
        for (int level = 1; level <= 3; level++)
        {
            GameVarsObject.Level = level;
            Harness.Start("Game");
            Harness.Run(0.1f);
            Transform shield = GameObject.Find("Nibiru").transform.Find("Shield" + level + "(Clone)");
            Assert.Equal(1 + 2 * level, shield.GetComponentsInChildren<Block>().Length);
            int score = GameVarsObject.Score;
            // Two hits in the frame of its death count once.
            Kill("Nibiru");
            Kill("Nibiru");
            Harness.Run(0.1f);
            Assert.Null(GameObject.Find("Nibiru"));
            Assert.Equal(level % 3 + 1, GameVarsObject.Level);
            Assert.Equal(score + 200, GameVarsObject.Score);
        }
    }

    [Fact]
    public void AHealersWardHealsNibiruAndItsShield()
    {
        Harness.Start("Game");
        Harness.Run(0.1f);
        var nibiru = Object.FindObjectOfType<Nibiru>();
        // Nibiru is held still with speed 0. After 10 damage to it and 5 to one block, a healer
        // placed 0.2 below it must leave Nibiru at 20 health, the block at 5 and the block's
        // collider solid within 0.6 s.
        nibiru.speed = 0f;
        Block block = nibiru.GetComponentInChildren<Block>();
        nibiru.Damage(10f);
        block.Damage(5f);
        Object.Instantiate(nibiru.healer, nibiru.transform.position + new Vector3(0f, -0.2f, 0f), Quaternion.identity);
        Harness.Run(0.6f);
        Assert.Equal(20f, nibiru.health);
        Assert.Equal(5f, block.health);
        Assert.False(block.GetComponent<BoxCollider2D>().isTrigger);
    }

    [Fact]
    public void LowOrbitTeachesTheWarpDashAndTheEyesThenShowsItsTitle()
    {
        Harness.Start("LowOrbit");
        Harness.Run(4.1f);
        Assert.NotNull(GameObject.Find("WarpDashTutorial(Clone)"));
        Harness.Run(1f);
        Assert.Null(GameObject.Find("YellowEye(Clone)"));

        // Holding UpArrow through the C press clears the warp dash tutorial and brings the
        // SquareButton.
        Input.Press("UpArrow");
        Harness.Press("C", 1.5f);
        Input.Release("UpArrow");
        Assert.Null(GameObject.Find("WarpDashTutorial(Clone)"));
        Assert.NotNull(GameObject.Find("SquareButton(Clone)"));
        Kill("YellowEye(Clone)");
        Harness.Run(2f);
        Assert.Equal(3, Object.FindObjectsOfType<Eye>().Length);
        Assert.NotNull(GameObject.Find("CircleButton(Clone)"));
        Kill("YellowEye(Clone)");
        Harness.Run(2.5f);
        Assert.Contains(EngineHost.Log, line => line.EndsWith("\"Low Orbit\""));
    }

    [Fact]
    public void StarFieldSpawnsItsSunsAndEnemiesAtTheirTimes()
    {
        StartWithTitle("StarField");
        Harness.Run(1.1f);
        Assert.NotNull(GameObject.Find("SmallSun(Clone)"));
        Assert.NotNull(GameObject.Find("Cyclops1(Clone)"));
        Assert.NotNull(GameObject.Find("Cyclops2(Clone)"));
        // The spawn times add up from the start: the small sun and cyclopes by 1.1 s, the
        // caterpillars by 5.1 s, the big sun by 6.1 s and the drill formation by 9.1 s.
        Harness.Run(4f);
        Assert.NotNull(GameObject.Find("CaterpillarLeft(Clone)"));
        Assert.NotNull(GameObject.Find("CaterpillarRight(Clone)"));
        Harness.Run(1f);
        Assert.NotNull(GameObject.Find("BigSun(Clone)"));
        // The drill turns toward the ship at its height and crosses it: its hitbox meets the ship's
        // collider, which has no parent.
        Harness.Run(2.4f);
        Assert.True(GameObject.Find("Cydrill(Clone)").transform.position.x > 0f);
        Assert.Equal(0, EngineHost.ExceptionCount);
        Harness.Run(0.6f);
        Assert.NotNull(GameObject.Find("Drill Formation(Clone)"));

        // Loaded again, the level keeps its times from its own load.
        UnityEngine.SceneManagement.SceneManager.LoadScene("StarField");
        // Nothing is present at 0.3 s and both are present by 1.2 s, so the 1.1 s spawn is counted
        // again from the reload.
        Harness.Run(0.3f);
        Assert.Null(GameObject.Find("SmallSun(Clone)"));
        Assert.Null(GameObject.Find("Cyclops1(Clone)"));
        Harness.Run(0.9f);
        Assert.NotNull(GameObject.Find("SmallSun(Clone)"));
        Assert.NotNull(GameObject.Find("Cyclops1(Clone)"));
    }

    [Fact]
    public void TheSquidHeartsDeathLoadsTheTitle()
    {
        StartWithTitle("SquidHeart");
        // The heart is killed 6 s in. The gibs are out 3 s later, and Title is active 2 s after
        // that, which needs the scene that StartWithTitle registered.
        Harness.Run(6f);
        Kill("SquidHeart");
        Harness.Run(3f);
        Assert.NotNull(GameObject.Find("Gib(Clone)"));
        Harness.Run(2f);
        Assert.Equal("Title", EngineHost.ActiveScene);
    }

    [Fact]
    public void TheTestZoneCountsTheShipsHitsAndEscapeQuits()
    {
        Harness.Start("TestZone");
        // Z is held for 1 s, then 1 s more runs. At least 5 hits are counted, and the damage mesh
        // shows the same count as the hits mesh.
        Input.Press("Z");
        Harness.Run(1f);
        Input.Release("Z");
        Harness.Run(1f);
        var calculator = Object.FindObjectOfType<DamageCalculator>();
        Assert.True(calculator.hitsTaken >= 5);
        Assert.Equal(calculator.hitsTaken.ToString(), calculator.hitsMesh.text);
        Assert.Equal(calculator.hitsTaken.ToString(), calculator.damageMesh.text);

        Harness.Press("Escape");
        Assert.True(EngineHost.QuitRequested);
        Assert.Contains(EngineHost.Log, line => line.EndsWith("] Quit"));
    }
}
