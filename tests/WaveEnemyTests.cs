/*
 * Tests endless-mode waves and single enemies after a quiet harness start; the static import makes
 * StartQuiet, RunUntil and Count Harness members. Every easy, medium and hard wave prefab is run
 * alone and must be cleared by the ship's own fire while the test steers the ship under the lowest
 * enemy it can hit. The other tests place enemies directly to check umbrella-fish healing, drop
 * chances, that killed spiders, squids and cyclopes fire no more, and that each enemy bullet type
 * and the enemy laser cost lives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class WaveEnemyTests
{
    /// <summary>The lowest enemy of the wave above the ship that can be hit, if any.</summary>
    static GameObject Target(GameObject wave, Player ship) =>
        wave == null ? null : wave.GetComponentsInChildren<Enemy>()
            .Where(e => e.transform.parent == wave.transform && !e.isDead && e.GetComponent<Collider2D>().enabled)
            .Where(e => e.transform.position.y > ship.transform.position.y + 0.1f)
            .OrderBy(e => e.transform.position.y).Select(e => e.gameObject).FirstOrDefault();

    [Fact]
    public void EveryWaveIsClearedByTheShipsShots()
    {
        Player ship = StartQuiet();
        ship.damage = 5f; // an upgraded ship, to keep the test short
        var endless = Object.FindObjectOfType<EndlessMode>();
        var services = new (WaveService service, List<GameObject> waves)[]
        {
            (endless.GetComponent<WaveServiceEasy>(), Prefabs.EasyWaves),
            (endless.GetComponent<WaveServiceMedium>(), Prefabs.MediumWaves),
            (endless.GetComponent<WaveServiceHard>(), Prefabs.HardWaves),
        };
        // Z stays pressed for the whole test, so the ship fires throughout.
        Input.Press("Z");
        foreach (var (service, waves) in services)
            foreach (GameObject wave in waves)
            {
                // With a one-element list, StartRandomNextWave can only pick this wave.
                service.waves = new List<GameObject> { wave };
                service.StartRandomNextWave();
                GameObject placed = GameObject.Find(wave.name + "(Clone)");
                float score = Hud.Score;
                // Runs in 0.1 s steps until the service reports done, giving up after 40 s (400
                // steps).
                for (float t = 0f; t < 40f && !service.GetIsDone(); t += 0.1f)
                {
                    // Target takes only direct children of the wave that are alive and have an
                    // enabled collider and that sit more than 0.1 above the ship, and it picks the
                    // lowest. It returns null once the wave object is destroyed or none qualifies,
                    // and the ship then stays where it is.
                    if (Target(placed, ship) is GameObject target)
                        ship.transform.position = new Vector3(target.transform.position.x, -1.031f, 0f);
                    Harness.Run(0.1f);
                }
                Assert.True(service.GetIsDone(), wave.name + " is not cleared");
                // Waves whose names start with "Pod" are exempt from the score check.
                Assert.True(Hud.Score > score || wave.name.StartsWith("Pod"), wave.name + " scored nothing");
            }
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AnUmbrellaFishHealsOnlyTheHealableEnemiesInRange()
    {
        StartQuiet();
        // The umbrella fish is at (0, 1). The near stringer is 0.3 away, the far one 1.5 away, the
        // pod is 0.3 away and the retagged stringer 0.3 below. Only the near stringer rises above
        // 10 health and gets an EnemyHealing child.
        Prefabs.Place(Prefabs.UmbrellaFish, 0f, 1f);
        Enemy near = Prefabs.Place(Prefabs.Stringer, 0.3f, 1f).GetComponent<Enemy>();
        Enemy far = Prefabs.Place(Prefabs.Stringer, 1.5f, 1f).GetComponent<Enemy>();
        Enemy notHealable = Prefabs.Place(Prefabs.Pod, -0.3f, 1f).GetComponent<Enemy>();
        Enemy otherTag = Prefabs.Place(Prefabs.Stringer, 0f, 0.7f).GetComponent<Enemy>();
        otherTag.tag = "Shield";
        Harness.Run(2.5f);
        Assert.True(near.health > 10f);
        Assert.NotNull(near.GetComponentInChildren<EnemyHealing>());
        Assert.Equal(10f, far.health);
        Assert.Equal(30f, notHealable.health);
        Assert.Equal(10f, otherTag.health);
    }

    [Fact]
    public void AKilledEnemyDropsByItsChanceUpToItsCount()
    {
        StartQuiet();
        var eyes = Enumerable.Range(0, 3).Select(i => Prefabs.Place(Prefabs.Eye, i - 1f, 0.8f).GetComponent<Eye>()).ToList();
        Eye never = Prefabs.Place(Prefabs.Eye, 0f, 0.4f).GetComponent<Eye>();
        // With a drop rate of 0 the kill adds no small pickup, while each eye at 100 adds 1 to 10,
        // counted as the difference before and after each kill.
        never.dropRate = 0f;
        Harness.Run(0.1f);
        never.Damage(999f);
        Harness.Run(0.1f);
        Assert.Equal(0, Count("SmallEnergyPickup(Clone)"));
        var drops = new List<int>();
        foreach (Eye eye in eyes)
        {
            eye.dropRate = 100f;
            int before = Count("SmallEnergyPickup(Clone)");
            eye.Damage(999f);
            Harness.Run(0.1f);
            drops.Add(Count("SmallEnergyPickup(Clone)") - before);
        }
        Assert.All(drops, n => Assert.InRange(n, 1, 10));
    }

    [Fact]
    public void AKilledSpiderSquidOrCyclopsFiresNoMore()
    {
        StartQuiet();
        // An empty object registered as a prefab. Assigning it after each kill means any later
        // shot or egg shows up as "AfterDeath(Clone)".
        GameObject afterDeath = EngineHost.Prefab("AfterDeath", () => new GameObject("AfterDeath"));
        Spider spider = Prefabs.Place(Prefabs.Spider, 0.5f, 0.7f).GetComponent<Spider>();
        Squid squid = Prefabs.Place(Prefabs.Squid, -0.5f, 1f).GetComponent<Squid>();
        // Each enemy is killed at the moment its animator starts shooting, the point where a shot
        // is most likely to follow.
        RunUntil(() => spider.GetComponent<Animator>().GetBool("isShooting"), 5f);
        spider.Damage(99f);
        spider.spiderEgg = afterDeath;
        RunUntil(() => squid.GetComponent<Animator>().GetBool("isShooting"), 10f);
        squid.Damage(99f);
        squid.spread = afterDeath;
        // A cyclops waits 1 to 4 s before each volley: of forty killed 0.1 s apart, some die just before one.
        var cyclopes = Enumerable.Range(0, 40).Select(i => Prefabs.Place(Prefabs.Cyclops3, -1.2f + 0.06f * i, 1f).GetComponent<Cyclops3>()).ToList();
        foreach (Cyclops3 cyclops in cyclopes)
        {
            Harness.Run(0.1f);
            // 5 damage serves as the kill for each cyclops, and its spread is swapped just
            // afterwards.
            cyclops.Damage(5f);
            cyclops.spread = afterDeath;
        }
        Harness.Run(0.5f);
        Assert.Equal(0, Count("AfterDeath(Clone)"));
    }

    [Fact]
    public void EnemyBulletsAndTheEnemyLaserHurtTheShip()
    {
        Player ship = StartQuiet();
        // With 0.3 s of invulnerability, the 0.5 s after each bullet lets it expire before the
        // next bullet, so each one can cost exactly one life.
        ship.iFrameTime = 0.3f;
        Vector3 at = ship.transform.position;
        var bullets = new[] { Prefabs.Spread, Prefabs.Tracer, Prefabs.UBHSpread, Prefabs.CirclingSpread, Prefabs.Spore, Prefabs.SpiderEgg };
        foreach (GameObject bullet in bullets)
        {
            int lives = ship.lives;
            GameObject shot = Object.Instantiate(bullet, at, Quaternion.identity);
            // The circling spread is pointed at the ship at zero distance so that it lands on the
            // ship.
            if (shot.GetComponent<CirclingSpread>() is CirclingSpread circling)
            {
                circling.UpdateTarget(at);
                circling.SetDistance(0f);
            }
            Harness.Run(0.5f);
            Assert.True(lives - 1 == ship.lives, bullet.name + " did not hurt the ship");
        }

        var beam = new GameObject("Beam");
        // The beam sits one unit above the ship, rotated 180 degrees about z.
        beam.transform.position = at + new Vector3(0f, 1f, 0f);
        beam.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        EnemyLaser laser = Prefabs.EnemyLaser(beam);
        Harness.Run(0.1f);
        int livesBefore = ship.lives;
        laser.StartCustomPreFire(0.01f);
        Harness.Run(1f);
        // Hit on every frame, the ship loses a life only each time its invulnerability ends.
        Assert.InRange(livesBefore - ship.lives, 1, 3);
    }
}
