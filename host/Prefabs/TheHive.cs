// The Hive (BossManager's "theHive"): the turning hive whose segments take the ship's shots, its
// swarm, worker bees and wasps, its ring, thin and stinger shots, and The Queen that breaks out
// of it in phase 2.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// HiveColor is the flash colour of the hive and each of its eight segments. WaspColor is
    /// shared by the worker bee and the wasp, while the queen gets its own orange.
    /// </summary>
    static readonly Color HiveColor = new Color(1f, 0.75f, 0.2f);
    static readonly Color WaspColor = new Color(1f, 0.9f, 0.1f);

    public static GameObject TheHiveBoss => EngineHost.Prefab("TheHive", () =>
    {
        GameObject go = Object("TheHive");
        Circle(go, 0.25f);
        // The whole hive turns. Its segments, shot controllers and queen spawn point are its
        // children, so they turn with it.
        go.AddComponent<RotateConstantly>().rotateSpeed = 10f;
        var hive = Enemy<TheHive>(go, HiveColor);
        hive.bossName = "The Hive";
        hive.bossMusic = AudioClip.Blank("The Hive Theme", 150f);
        hive.dropRate = 100f;
        hive.hiveSwarm = HiveSwarmCloud;
        hive.workerBee = HiveWorkerBee;
        hive.wasp = HiveWasp;
        hive.theQueen = HiveQueen;
        hive.hiveFragments = OneOff("Hive Fragments", 1.5f);
        hive.buggoSpawnLocation = Object("Queen Spawn", go.transform).transform;
        hive.particles = Object("Hive Particles", go.transform).AddComponent<ParticleSystem>();
        // The particles stay off until played, so the hive's script decides when they start.
        hive.particles.playOnAwake = false;
        hive.hiveIdle = Sound(go, "Hive Idle", 4f, true);

        hive.ringShot = ShotCtrl("Ring Shot", go.transform, true);
        // Sixteen bullets 22.5° apart: 16 × 22.5 = 360, so the ring closes evenly round the hive.
        AddShot<UbhSinWaveBulletNwayShot>(hive.ringShot, UBHSpread, 16, 0.8f, 0.7f).m_betweenAngle = 22.5f;
        hive.thinShot = ShotCtrl("Thin Shot", go.transform);
        // Five thin needles 12° apart, which spans 48° from first to last (four gaps of 12°).
        AddShot<UbhSinWaveBulletNwayShot>(hive.thinShot, HiveThinBullet, 5, 1.5f, 0.3f, 4).m_betweenAngle = 12f;
        hive.stingerShot = ShotCtrl("Stinger Shot", go.transform);
        AddShot<UbhRandomShot>(hive.stingerShot, HiveStinger, 1, 1f, 0.4f, 5).m_randomRangeSize = 120f;

        // Eight segments sit on a circle of radius 0.3 round the centre, 45° apart. The base point
        // (0, -0.3) is rotated by i × 45°: i = 0 sits straight below, i = 2 at (0.3, 0) and i = 4
        // straight above.
        for (int i = 0; i < 8; i++)
        {
            Vector3 at = Quaternion.Euler(0f, 0f, i * 45f) * new Vector3(0f, -0.3f, 0f);
            GameObject part = Object("Segment " + (i + 1), go.transform, at.x, at.y);
            Circle(part, 0.1f);
            var segment = Enemy<HiveSegment>(part, HiveColor);
            // Each segment keeps a link back to the hive and aims from its own position. Its death
            // shot throws ten bullets anywhere in a full 360° range.
            segment.theHive = hive;
            segment.shotTarget = part.transform;
            segment.deathShot = ShotCtrl("Death Shot", part.transform);
            AddShot<UbhRandomShot>(segment.deathShot, UBHSpread, 10, 0.8f, 0.1f).m_randomRangeSize = 360f;
        }
        return go;
    });

    /// <summary>The cloud round the hive: two particle systems and a buzz that grow.</summary>
    static GameObject HiveSwarmCloud => EngineHost.Prefab("HiveSwarm", () =>
    {
        GameObject go = Object("HiveSwarm", layer: BackgroundLayer);
        var swarm = go.AddComponent<HiveSwarm>();
        swarm.mainHiveParticles = Object("Main Hive Particles", go.transform).AddComponent<ParticleSystem>();
        swarm.darkerHiveParticles = Object("Darker Hive Particles", go.transform).AddComponent<ParticleSystem>();
        // Both systems take their rate from the swarm's numberOfParticles as it stands when the
        // prefab is built, so they start equal.
        swarm.mainHiveParticles.rate = swarm.darkerHiveParticles.rate = swarm.numberOfParticles;
        swarm.buzzing = Sound(go, "Buzzing", 3f, true);
        // The buzz starts by itself at a tenth of full volume.
        swarm.buzzing.playOnAwake = true;
        swarm.buzzing.volume = 0.1f;
        return go;
    });

    /// <summary>Flies straight down the screen and is gone after a while.</summary>
    static GameObject HiveWorkerBee => EngineHost.Prefab("WorkerBee", () =>
    {
        GameObject go = Object("WorkerBee");
        Body(go);
        Circle(go, 0.05f);
        go.AddComponent<ParticleSystem>();
        var bee = Enemy<WorkerBee>(go, WaspColor);
        bee.wings = Sprite(Object("Wings", go.transform));
        bee.speed = 1.2f;
        bee.deathTime = 5f;
        bee.score = 100f;
        bee.dropRate = 10f;
        return go;
    });

    static GameObject HiveWasp => EngineHost.Prefab("Wasp", () =>
    {
        GameObject go = Object("Wasp");
        Circle(go, 0.1f);
        go.AddComponent<ParticleSystem>();
        var wasp = Enemy<Wasp>(go, WaspColor);
        wasp.wings = Sprite(Object("Wings", go.transform));
        wasp.waspSting = Sound(go, "Wasp Sting", 0.5f);
        // One stinger, scattered within 20° (see StingerShot).
        wasp.stingerShot = StingerShot(go, 1);
        wasp.sideShot = SideShot(go);
        wasp.score = 200f;
        wasp.dropRate = 50f;
        return go;
    });

    /// <summary>The hive's phase 2: stings, side and upward shots, and a spinning cross.</summary>
    static GameObject HiveQueen => EngineHost.Prefab("TheQueen", () =>
    {
        GameObject go = Object("TheQueen");
        Circle(go, 0.15f);
        go.AddComponent<ParticleSystem>();
        var queen = Enemy<TheQueen>(go, new Color(1f, 0.5f, 0.1f));
        queen.wings = Sprite(Object("Wings", go.transform));
        queen.waspSting = Sound(go, "Queen Sting", 0.5f);
        queen.spinShotSound = Sound(go, "Spin Shot", 1f, true);
        // Three stingers, scattered within 60°.
        queen.stingerShot = StingerShot(go, 3);
        queen.sideShot = SideShot(go);
        queen.upwardShot = ShotCtrl("Upward Shot", go.transform);
        // Five bullets 25° apart, 100° from first to last, centred on 0°.
        var upward = AddShot<UbhSinWaveBulletNwayShot>(queen.upwardShot, UBHSpread, 5, 0.9f, 0.5f, 2);
        upward.m_centerAngle = 0f;
        upward.m_betweenAngle = 25f;
        queen.spinShot = ShotCtrl("Spin Shot", go.transform);
        // Twenty-four crosses of four bullets 90° apart, each turned 15° further: 24 × 15 = 360. A
        // cross looks the same every 90°, so step i and step i + 6 aim the same four directions,
        // and the list sweeps the quarter-turn four times.
        for (int i = 0; i < 24; i++)
        {
            var spin = AddShot<UbhSinWaveBulletNwayShot>(queen.spinShot, UBHSpread, 4, 0.9f, 0.1f);
            spin.m_centerAngle = i * 15f;
            spin.m_betweenAngle = 90f;
            spin.m_waveSpeed = 0f;
        }
        queen.score = 700f;
        queen.dropRate = 100f;
        return go;
    });

    static UbhShotCtrl StingerShot(GameObject wasp, int stingers)
    {
        UbhShotCtrl shot = ShotCtrl("Stinger Shot", wasp.transform);
        // The scatter widens with the count, 20° per stinger: a wasp's single stinger gives 20°,
        // the queen's three give 60°.
        AddShot<UbhRandomShot>(shot, HiveStinger, stingers, 1.2f, 0.2f).m_randomRangeSize = 20f * stingers;
        return shot;
    }

    static UbhShotCtrl SideShot(GameObject wasp)
    {
        UbhShotCtrl shot = ShotCtrl("Side Shot", wasp.transform);
        // One three-bullet spread on each side: 100° and 260° lie 80° either side of 180°, mirror
        // images of each other.
        foreach (float angle in new[] { 100f, 260f })
        {
            var side = AddShot<UbhSinWaveBulletNwayShot>(shot, UBHSpread, 3, 1f, 0.05f);
            side.m_centerAngle = angle;
            side.m_waveSpeed = 3f;
        }
        return shot;
    }

    /// <summary>Falls, and at the bottom of the screen (or on a hit) bursts into bullets.</summary>
    static GameObject HiveStinger => EngineHost.Prefab("HiveStinger", () =>
    {
        GameObject go = Object("HiveStinger");
        go.AddComponent<ParticleSystem>();
        var stinger = Bullet<Stinger>(go, 0.03f);
        stinger.fireOnDeath = ShotCtrl("Stinger Burst", go.transform);
        // On death the stinger bursts into six bullets anywhere in 360°.
        AddShot<UbhRandomShot>(stinger.fireOnDeath, UBHSpread, 6, 0.8f, 0.1f).m_randomRangeSize = 360f;
        return go;
    });

    /// <summary>A thin needle that hides on a hit and goes once its trail has faded.</summary>
    static GameObject HiveThinBullet => EngineHost.Prefab("HiveThinBullet", () =>
    {
        GameObject go = Object("HiveThinBullet", layer: EnemyBulletLayer);
        Sprite(go);
        Body(go);
        Box(go, 0.015f, 0.08f);
        // The trail is a child on the bullet layer too, so it follows the needle.
        Object("Trail", go.transform, layer: EnemyBulletLayer).AddComponent<ParticleSystem>();
        go.AddComponent<ThinBullet>();
        return go;
    });
}
