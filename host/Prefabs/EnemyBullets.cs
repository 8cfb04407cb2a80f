// The enemies' bullets and what they shoot or leave behind: trails, spores, eggs, the circling
// spread, the big spread, the enemy laser.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>A child holding a particle system, emitting or not until told.</summary>
    public static ParticleSystem ParticleChild(GameObject parent, string name = "Particles", bool emitting = true)
    {
        var particles = Object(name, parent.transform, layer: parent.layer).AddComponent<ParticleSystem>();
        particles.enableEmission = emitting;
        return particles;
    }

    /// <summary>A trail piece that takes its colour from the bullet and shrinks away.</summary>
    public static GameObject AfterSpread => EngineHost.Prefab("AfterSpread", () =>
    {
        GameObject go = Object("AfterSpread", layer: BackgroundLayer);
        Sprite(go);
        var afterSpread = go.AddComponent<AfterSpread>();
        afterSpread.isShrinking = true;
        afterSpread.shrinkTime = 0.1f;
        return go;
    });

    /// <summary>Falls straight down the screen (or, told a point, weaves towards it), with a trail.</summary>
    public static GameObject Spread => EngineHost.Prefab("Spread", () =>
    {
        Spread spread = SpreadBullet("Spread");
        spread.useAfterSpread = true;
        spread.afterSpread = AfterSpread;
        spread.afterSpreadColor = new Color(1f, 0.4f, 0.4f);
        return spread.gameObject;
    });

    /// <summary>A Spread as every Spread prefab has it: a sprite with particles, 1.2 units a second.</summary>
    static Spread SpreadBullet(string name)
    {
        GameObject go = Object(name);
        go.AddComponent<Animator>();
        ParticleChild(go);
        var spread = Bullet<Spread>(go, 0.025f);
        spread.speed = 60f;
        return spread;
    }

    /// <summary>A big bullet pushed once down its own down (the way it is turned), until it hits
    /// something.</summary>
    public static GameObject BigSpread => EngineHost.Prefab("BigSpread", () =>
    {
        GameObject go = Object("BigSpread");
        Bullet<BigSpread>(go, 0.05f).speed = 60f;
        return go;
    });

    /// <summary>Waits a second where it was left, then flies at the ship, with a yellow trail.</summary>
    public static GameObject Tracer => EngineHost.Prefab("Tracer", () =>
    {
        GameObject go = Object("Tracer");
        ParticleChild(go);
        var tracer = Bullet<Tracer>(go, 0.025f);
        tracer.speed = 75f;
        tracer.afterSpread = AfterSpread;
        tracer.afterSpreadColor = new Color(1f, 0.9f, 0.2f);
        return go;
    });

    /// <summary>The bullet a Uni Bullet Hell shot fires and moves.</summary>
    public static GameObject UBHSpread => EngineHost.Prefab("UBHSpread", () =>
    {
        GameObject go = Object("UBHSpread");
        Bullet<UBHSpread>(go, 0.025f);
        return go;
    });

    /// <summary>One bullet of the circling spread, orbiting its parent and leaving a trail.</summary>
    public static GameObject CirclingSpread => EngineHost.Prefab("CirclingSpread", () =>
    {
        GameObject go = Object("CirclingSpread");
        var spread = Bullet<CirclingSpread>(go, 0.025f);
        spread.rotateSpeed = 2f;
        spread.afterSpread = AfterSpread;
        spread.afterSpreadColor = new Color(0.8f, 0.3f, 1f);
        return go;
    });

    /// <summary>Keeps an empty place in the circling spread: no sprite, no collider.</summary>
    public static GameObject CirclingSpreadEmpty => EngineHost.Prefab("CirclingSpreadEmpty", () =>
    {
        GameObject go = Object("CirclingSpreadEmpty", layer: EnemyBulletLayer);
        go.AddComponent<CirclingSpread>().useAfterSpread = false;
        return go;
    });

    /// <summary>Carries its CirclingSpread children towards where the ship was.</summary>
    public static GameObject CirclingSpreadParent => EngineHost.Prefab("CirclingSpreadParent", () =>
    {
        GameObject go = Object("CirclingSpreadParent", layer: EnemyBulletLayer);
        Body(go);
        go.AddComponent<CirclingSpreadParent>().speed = 40f;
        return go;
    });

    /// <summary>Flayer's spore: pushed up and aside, it drifts down, and any hit or touch ends it.</summary>
    public static GameObject Spore => EngineHost.Prefab("Spore", () =>
    {
        GameObject go = Object("Spore");
        Circle(go, 0.025f);
        Body(go).gravityScale = 0.04f;
        var spore = Enemy<Spore>(go, new Color(0.7f, 1f, 0.4f));
        spore.force = 25f;
        spore.pollenPuff = OneOff("Pollen Puff", 0.4f);
        spore.trails = new[] { OneOff("Pollen Trail 1", 0.5f), OneOff("Pollen Trail 2", 0.7f) };
        return go;
    });

    /// <summary>An egg (Spider, SquidMed): launched down, then homing on the ship; one hit breaks it.</summary>
    public static GameObject SpiderEgg => EngineHost.Prefab("SpiderEgg", () =>
    {
        GameObject go = Object("SpiderEgg");
        Box(go, 0.04f, 0.05f);
        Body(go).drag = 2f;
        Enemy<SpiderEgg>(go, new Color(0.9f, 0.9f, 0.6f)).force = 30f;
        return go;
    });

    /// <summary>Wires an EnemyLaser on <paramref name="go"/>: a line along its up that hurts the ship.</summary>
    public static EnemyLaser EnemyLaser(GameObject go)
    {
        go.AddComponent<LineRenderer>().enabled = false;
        var laser = go.AddComponent<EnemyLaser>();
        laser.mask = 1 << PlayerLayer;
        laser.fireMat = new Material("Enemy Laser");
        laser.preFireMat = new Material("Enemy Laser Warning");
        return laser;
    }
}
