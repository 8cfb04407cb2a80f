using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class EncounterTests
{
    /// <summary>Endless mode with easy bat waves, the encounter manager bringing the named encounter
    /// after each: the first bats are killed, and the warning and the encounter follow.</summary>
    static GameObject StartEncounter(string name)
    {
        Harness.Start("Final Endless Mode");
        EndlessMode endless = Object.FindObjectOfType<EndlessMode>();
        endless.waves = new[] { "easy", "easy", "loop" };
        endless.GetComponent<WaveServiceEasy>().waves = Prefabs.EasyWaves.FindAll(w => w.name == "Bat Pair");
        var manager = endless.GetComponentInChildren<RandomEncounterManager>();
        manager.encounters = manager.encounters.FindAll(e => e.name == name);
        manager.encounterChance = 100f;
        Ship.lives = 9; // the hits the fights count never end the run
        Harness.Run(4f);
        foreach (GameObject bat in GameObject.FindGameObjectsWithTag("Enemy"))
            bat.SendMessage("Damage", 999f);
        Harness.Run(2f);
        Assert.True(Logged("WARNING"));
        return GameObject.Find(name + "(Clone)");
    }

    static void ShipAt(float x) => Ship.transform.position = new Vector3(x, -1.03f, 0f);

    /// <summary>Holds fire, the ship kept under where the target will be when its shots get there,
    /// until <paramref name="done"/> (for five seconds at most).</summary>
    static void ShootAt(Transform target, System.Func<bool> done)
    {
        Input.Press("Z");
        Vector3 last = target.position;
        for (int i = 0; i < 100 && !done(); i++)
        {
            Vector3 at = target.position;
            // The ship's shots climb 4 units a second.
            ShipAt(at.x + (at.x - last.x) / 0.05f * (at.y + 1f) / 4f);
            last = at;
            Harness.Run(0.05f);
        }
        Input.Release("Z");
    }

    [Fact]
    public void TheKnightSendsCyclopesAndShootsItsTurretsFallAndItsDeathLetsTheWavesGoOn()
    {
        GameObject knight = StartEncounter("KnightMK1");
        Assert.NotNull(knight);
        Harness.Run(6f);
        Assert.NotEmpty(Object.FindObjectsOfType<Cyclops3>());
        Assert.NotEmpty(Object.FindObjectsOfType<EnemyBullet>());
        Harness.Run(4f);
        Assert.True(Ship.lives < 9);

        // The ship fires from under the left turret, which falls.
        Transform turret = knight.transform.Find("Turret Left");
        ShootAt(turret, () => !turret);
        Assert.False(turret);

        var knightScript = knight.GetComponent<KnightMK1>();
        knightScript.Damage(knightScript.health);
        Harness.Run(2f);
        Assert.False(Logged("WAVE 2"));
        knightScript.Damage(knightScript.finalHealth);
        Harness.Run(1f);
        Assert.False(knight);
        Harness.Run(1f);
        Assert.True(Logged("WAVE 2"));
    }

    [Fact]
    public void TheAsteroidFieldHitsTheShipItsCapsuleBurstsAndTheWavesWaitForTheSlimeBall()
    {
        GameObject field = StartEncounter("Asteroid Field");
        Assert.NotNull(field);
        Harness.Run(1f);
        FallingObject asteroid = Object.FindObjectsOfType<FallingObject>().First(a => a.name == "Asteroid(Clone)" && a.transform.position.y is > 0f and < 1f);
        ShipAt(asteroid.transform.position.x);
        Harness.Run(3f);
        Assert.True(Ship.lives < 9);

        // The ship's shot bursts the capsule, whose slime ball waits out the field in the middle.
        ShootAt(GameObject.Find("Slime Capsule").transform, () => Object.FindObjectOfType<SlimeBall>());
        SlimeBall ball = Object.FindObjectOfType<SlimeBall>();
        Harness.Run(15f);
        Assert.False(Object.FindObjectOfType<AsteroidHandler>());
        Assert.True(field);

        // Out to fight, it throws the ship's shots back; the next wave waits until it has gone.
        ShootAt(ball.transform, () => Object.FindObjectOfType<EnemySpawnedPlayerBullet>());
        Assert.NotEmpty(Object.FindObjectsOfType<EnemySpawnedPlayerBullet>());
        for (int i = 0; i < 60 && ball; i++)
        {
            Assert.True(field);
            Assert.False(Logged("WAVE 2"));
            Harness.Run(1f);
        }
        Assert.False(ball);
        Harness.Run(1f);
        Assert.False(field);
        Assert.True(Logged("WAVE 2"));
    }

    [Fact]
    public void ACaterpillarLeaderKilledBeforeItsFirstVolleyFiresNone()
    {
        Harness.Start("Final Endless Mode");
        GameObject chain = Object.Instantiate(Prefabs.CaterpillarLeft, new Vector3(-2f, 0.3f, 0f), Quaternion.identity);
        Harness.Run(1.8f);
        chain.GetComponentInChildren<Caterpillar>().Damage(5f);
        Harness.Run(0.3f);
        Assert.Empty(Object.FindObjectsOfType<EnemyBullet>());
    }
}
