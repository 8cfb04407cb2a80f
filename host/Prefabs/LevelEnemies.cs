// Enemies that the level scripts spawn and the waves may reuse: the cyclopes (Cyclops1 and Cyclops3
// parents with their Cyclops1Child), Squid, the caterpillars (CaterpillarParent chains), Cydrill and
// its formation (CydrillsParent, CydrillChild hitboxes), the suns (SunParent with a Sun and its
// SolarFlare beams) and the yellow eye; with their bullets (Spread, EnemyBullet) and trails.
using UnityEngine;

public static partial class Prefabs
{
    public static readonly Color Pink = new Color(1f, 0.4f, 0.7f);
    static readonly Color Orange = new Color(1f, 0.6f, 0.1f);

    /// <summary>An enemy's object, tagged "Enemy", with its sprite and animator.</summary>
    public static GameObject EnemyObject(string name, Color flashColor, Transform parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = Object(name, parent, x, y);
        MarkEnemy(go, flashColor);
        return go;
    }

    /// <summary>The squid heart's bullet: a Spread without a trail that fades sooner.</summary>
    public static GameObject PinkSpread => EngineHost.Prefab("PinkSpread", () =>
    {
        GameObject go = Object("PinkSpread");
        go.AddComponent<Animator>();
        ParticleChild(go);
        var spread = Bullet<Spread>(go, 0.02f);
        spread.speed = 60f;
        spread.deathTime = 4f;
        return go;
    });

    /// <summary>An aimed bullet: it flies along its own right.</summary>
    public static GameObject YellowBullet => EngineHost.Prefab("YellowBullet", () =>
    {
        GameObject go = Object("YellowBullet");
        go.AddComponent<Animator>();
        Bullet<EnemyBullet>(go, 0.02f).speed = 100f;
        return go;
    });

    /// <summary>A cyclops parent: it holds the logic, its one child (Cyclops1Child) the sprite and
    /// box, and waits for the child's StartSpawn.</summary>
    static GameObject CyclopsParent(string name)
    {
        GameObject go = Object(name, tag: "Enemy", layer: EnemyLayer);
        Box(EnemyObject("Body", Color.red, go.transform), 0.2f, 0.2f).gameObject.AddComponent<Cyclops1Child>();
        return go;
    }

    public static GameObject Cyclops1 => Cyclops1Prefab("Cyclops1", 1f);

    /// <summary>The second kind of cyclops walks left first.</summary>
    public static GameObject Cyclops2 => Cyclops1Prefab("Cyclops2", -1f);

    static GameObject Cyclops1Prefab(string name, float direction) => EngineHost.Prefab(name, () =>
    {
        GameObject go = CyclopsParent(name);
        Sound(go, "Cyclops death");
        Sound(go, "Cyclops shot", 0.2f);
        var cyclops = go.AddComponent<Cyclops1>();
        cyclops.sr = go.GetComponentInChildren<SpriteRenderer>();
        cyclops.animator = go.GetComponentInChildren<Animator>();
        cyclops.spread = Spread;
        cyclops.direction = direction;
        cyclops.score = 50f;
        cyclops.smallEnergyPickup = SmallEnergyPickup;
        return go;
    });

    /// <summary>The sinking cyclops; a spawner sends MoveLeft to the one that walks left.</summary>
    public static GameObject Cyclops3 => EngineHost.Prefab("Cyclops3", () =>
    {
        GameObject go = CyclopsParent("Cyclops3");
        var cyclops = go.AddComponent<Cyclops3>();
        cyclops.sr = go.GetComponentInChildren<SpriteRenderer>();
        cyclops.animator = go.GetComponentInChildren<Animator>();
        cyclops.spread = Spread;
        return go;
    });

    public static GameObject Squid => EngineHost.Prefab("Squid", () =>
    {
        GameObject go = EnemyObject("Squid", Pink);
        Body(go);
        Box(go, 0.2f, 0.25f);
        Sound(go, "Squid death");
        Sound(go, "Squid shot", 0.2f);
        var squid = go.AddComponent<Squid>();
        squid.spread = Spread;
        squid.thrust = 10f;
        squid.fallSpeed = 15f;
        squid.score = 75f;
        squid.dropRate = 25f;
        squid.smallEnergyPickup = SmallEnergyPickup;
        return go;
    });

    public static GameObject CaterpillarLeft => CaterpillarPrefab("CaterpillarLeft", true);

    public static GameObject CaterpillarRight => CaterpillarPrefab("CaterpillarRight", false);

    /// <summary>A chain of five segments under a CaterpillarParent: the first leads, each other follows
    /// the one before it. The one entering from the left moves right.</summary>
    static GameObject CaterpillarPrefab(string name, bool movingRight) => EngineHost.Prefab(name, () =>
    {
        GameObject root = Object(name, layer: EnemyLayer);
        root.AddComponent<CaterpillarParent>();
        Caterpillar leader = null;
        for (int i = 0; i < 5; i++)
        {
            GameObject go = EnemyObject("Segment " + (i + 1), Color.green, root.transform, (movingRight ? -0.1f : 0.1f) * i, 0f);
            Box(go, 0.1f, 0.1f);
            Sound(go, "Caterpillar death");
            Sound(go, "Caterpillar shot", 0.1f);
            Sprite(Object("Outline", go.transform, tag: "Outline", layer: EnemyLayer));
            var segment = go.AddComponent<Caterpillar>();
            segment.isLeader = leader == null;
            segment.leader = leader;
            segment.movingRight = movingRight;
            segment.speed = 1.5f;
            segment.yellowBullet = YellowBullet;
            segment.spread = Spread;
            segment.dust = OneOff("Dust", 0.4f);
            segment.score = 25f;
            segment.smallEnergyPickup = SmallEnergyPickup;
            leader = segment;
        }
        return root;
    });

    public static GameObject Cydrill => EngineHost.Prefab("Cydrill", () => CydrillObject(null, 0f, 0f));

    /// <summary>Three drills under a CydrillsParent. Its name holds no "Cydrill": CydrillChild takes a
    /// collider whose parent's name does for another drill's hitbox.</summary>
    public static GameObject Cydrills => EngineHost.Prefab("Drill Formation", () =>
    {
        GameObject root = Object("Drill Formation", layer: EnemyLayer);
        root.AddComponent<CydrillsParent>();
        CydrillObject(root.transform, -0.5f, 0.2f);
        CydrillObject(root.transform, 0f, 0f);
        CydrillObject(root.transform, 0.5f, 0.2f);
        return root;
    });

    /// <summary>A drill with its hitbox child, a trigger on the default layer, where it meets the
    /// other drills' hitboxes (enemies ignore one another).</summary>
    static GameObject CydrillObject(Transform parent, float x, float y)
    {
        GameObject go = EnemyObject("Cydrill", Orange, parent, x, y);
        Body(go);
        Box(go, 0.08f, 0.2f);
        Sound(go, "Cydrill death");
        Sound(go, "Cydrill launch");
        var cydrill = go.AddComponent<Cydrill>();
        cydrill.speed = 3f;
        cydrill.afterSpread = AfterSpread;
        cydrill.afterSpreadColor = Orange;
        Box(Object("Hitbox", go.transform), 0.2f, 0.3f, true).gameObject.AddComponent<CydrillChild>();
        return go;
    }

    public static GameObject SmallSun => SunPrefab("SmallSun", 0.6f);

    public static GameObject BigSun => SunPrefab("BigSun", 1f);

    /// <summary>A Sun inside the SunParent that carries it down the screen.</summary>
    static GameObject SunPrefab(string name, float scale) => EngineHost.Prefab(name, () =>
    {
        GameObject root = Object(name, layer: EnemyLayer);
        root.AddComponent<SunParent>().force = -0.004f;
        GameObject sun = EnemyObject("Sun", Color.yellow, root.transform);
        sun.transform.localScale = new Vector3(scale, scale, 1f);
        Body(sun, true);
        Circle(sun, 0.3f);
        sun.AddComponent<Sun>().sunBeam = SolarFlare;
        return root;
    });

    public static GameObject SolarFlare => EngineHost.Prefab("SolarFlare", () =>
    {
        GameObject go = Object("SolarFlare");
        Bullet<SolarFlare>(go, 0.03f).force = 1.2f;
        return go;
    });

    /// <summary>The yellow eye of LowOrbit's tutorial: it floats and drops spreads.</summary>
    public static GameObject LowOrbitEye => EngineHost.Prefab("YellowEye", () =>
    {
        Eye eye = EyeEnemy("YellowEye", Color.yellow);
        eye.spread = Spread;
        eye.score = 10f;
        eye.dropRate = 50f;
        return eye.gameObject;
    });
}
