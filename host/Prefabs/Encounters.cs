// The random encounters that RandomEncounterManager may bring between waves: KnightMK1 with its two
// TurretMK1 turrets (it sends Cyclops3 cyclopes and caterpillars), and the asteroid field
// (AsteroidHandler) with its asteroids and a slime capsule that lets out a slime ball.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static readonly Color Slime = new Color(0.5f, 1f, 0.4f);
    static readonly Color Steel = new Color(0.7f, 0.75f, 0.85f);

    public static List<GameObject> Encounters => new List<GameObject> { KnightMK1, AsteroidField };

    /// <summary>A box-shaped PolygonCollider2D.</summary>
    static void Polygon(GameObject go, float width, float height)
    {
        float x = width / 2f, y = height / 2f;
        go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
    }

    /// <summary>The armoured knight: it drops in from above the screen (its own SlowSpawn places it),
    /// sends cyclopes while its main turret fires at the ship, has its side turrets sweep spreads,
    /// charges off the bottom and sends a caterpillar in from each side.</summary>
    public static GameObject KnightMK1 => EngineHost.Prefab("KnightMK1", () =>
    {
        GameObject go = Object("KnightMK1", y: 2.25f);
        Body(go);
        Polygon(go, 0.36f, 0.3f);
        var knight = Enemy<KnightMK1>(go, Steel);
        knight.thrust = 0.5f;
        knight.cyclopes = Cyclops3;
        // The knight puts its caterpillarRight on the left edge, to go right: the caterpillar that
        // enters from the left, and the other way round.
        knight.caterpillarRight = CaterpillarLeft;
        knight.caterpillarLeft = CaterpillarRight;
        knight.yellowBullet = YellowBullet;
        knight.spawnPoint = Object("Spawn Point", go.transform, 0f, -0.1f).transform;
        knight.mainTurret = Object("Main Turret", go.transform, 0f, -0.15f).transform;
        knight.TurretLeft = Turret("Turret Left", go.transform, -0.3f, true);
        knight.TurretRight = Turret("Turret Right", go.transform, 0.3f, false);
        return go;
    });

    /// <summary>A side turret of the knight; its base (a trigger box, which Die turns off) lets the
    /// ship's shots through to the turret.</summary>
    static GameObject Turret(string name, Transform knight, float x, bool isLeft)
    {
        GameObject go = Object(name, knight, x, -0.05f);
        Polygon(go, 0.12f, 0.12f);
        Box(go, 0.12f, 0.04f, true);
        var turret = Enemy<TurretMK1>(go, Steel);
        turret.isLeft = isLeft;
        turret.spread = Spread;
        turret.shootPoint = Object("Shoot Point", go.transform, 0f, -0.06f).transform;
        return go;
    }

    /// <summary>The field: asteroids fall for the handler's time, while a slime capsule drifts in from
    /// the right.</summary>
    public static GameObject AsteroidField => EngineHost.Prefab("Asteroid Field", () =>
    {
        GameObject go = Object("Asteroid Field");
        go.AddComponent<AsteroidHandler>().asteroids = new[] { Asteroid };
        Place(SlimeCapsule, 2.6f, 0.5f, go.transform);
        return go;
    });

    /// <summary>A falling rock: no shot breaks it (it only stops them), and it hurts the ship on
    /// contact.</summary>
    public static GameObject Asteroid => EngineHost.Prefab("Asteroid", () =>
    {
        GameObject go = Object("Asteroid");
        Body(go);
        Circle(go, 0.08f);
        Enemy<Enemy>(go, new Color(0.6f, 0.55f, 0.5f)).canTakeDamage = false;
        var falling = go.AddComponent<FallingObject>();
        falling.speed = 40f;
        falling.maxSpeed = 80f;
        falling.randomRotation = true;
        falling.randomizeScale = true;
        falling.minScale = 0.6f;
        falling.maxScale = 1.2f;
        falling.destroyOnExit = true;
        return go;
    });

    /// <summary>A hard shell pushed to the left; the first hit bursts its two halves apart and lets
    /// out a slime ball.</summary>
    public static GameObject SlimeCapsule => EngineHost.Prefab("Slime Capsule", () =>
    {
        GameObject go = Object("Slime Capsule");
        Body(go);
        Box(go, 0.2f, 0.12f);
        var capsule = Enemy<SlimeCapsuleParent>(go, Slime);
        capsule.force = 25f;
        capsule.slimeBall = SlimeBall;
        capsule.steam = OneOff("Steam", 0.5f);
        foreach (bool up in new[] { true, false })
        {
            GameObject half = Object(up ? "Top Shell" : "Bottom Shell", go.transform, 0f, up ? 0.03f : -0.03f);
            Sprite(half, Slime);
            Body(half, true);
            var segment = half.AddComponent<SlimeCapsuleSegment>();
            segment.up = up;
            segment.force = 20f;
        }
        return go;
    });

    /// <summary>It waits in the middle while the field lasts (its collider off), then roams, hurting the
    /// ship on contact and throwing each hit back as six shots.</summary>
    public static GameObject SlimeBall => EngineHost.Prefab("Slime Ball", () =>
    {
        GameObject go = Object("Slime Ball");
        Circle(go, 0.1f).enabled = false;
        Enemy<SlimeBall>(go, Slime).playerBullet = SlimeShot;
        return go;
    });

    /// <summary>The slime ball's thrown-back shot, like the ship's. It flies on the enemy-bullet layer,
    /// which enemies ignore: no enemy fires on enemies (as the shot's own script says).</summary>
    public static GameObject SlimeShot => EngineHost.Prefab("Slime Shot", () =>
    {
        GameObject go = Shot<EnemySpawnedPlayerBullet>("Slime Shot", 200f, 1f, 0.03f);
        go.layer = EnemyBulletLayer;
        go.GetComponent<EnemySpawnedPlayerBullet>().bulletColor = Slime;
        return go;
    });
}
