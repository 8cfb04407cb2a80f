// The regular enemies that endless mode's waves bring, with what they hold and leave (their
// bullets are in EnemyBullets.cs).
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>What every enemy prefab has: tag "Enemy" on the enemy layer, a sprite with its
    /// flash colour, an animator, and the pixel it drops.</summary>
    public static T Enemy<T>(GameObject go, Color flashColor) where T : Enemy
    {
        MarkEnemy(go, flashColor);
        var enemy = go.AddComponent<T>();
        enemy.smallEnergyPickup = SmallEnergyPickup;
        return enemy;
    }

    static void MarkEnemy(GameObject go, Color flashColor)
    {
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        Sprite(go, flashColor);
        go.AddComponent<Animator>();
    }

    public static GameObject Bat => EngineHost.Prefab("Bat", () =>
    {
        GameObject go = Object("Bat");
        Circle(go, 0.08f).enabled = false;
        var bat = Enemy<Bat>(go, new Color(0.6f, 0.2f, 0.8f));
        bat.dropRate = 50f;
        bat.score = 100f;
        return go;
    });

    /// <summary>A passive blob (the tutorial's "bloop").</summary>
    public static GameObject Pod => EngineHost.Prefab("Pod", () =>
    {
        GameObject go = Object("Pod");
        Circle(go, 0.12f);
        Enemy<Pod>(go, new Color(0.6f, 0.3f, 0.9f));
        return go;
    });

    public static GameObject Brain => EngineHost.Prefab("Brain", () =>
    {
        GameObject go = Object("Brain");
        Box(go, 0.2f, 0.16f);
        Body(go);
        Enemy<Brain>(go, new Color(1f, 0.5f, 0.7f));
        return go;
    });

    /// <summary>An angry eye: floats, blinks, looks around and drops spreads.</summary>
    public static GameObject Eye => EngineHost.Prefab("Eye", () =>
    {
        Eye eye = EyeEnemy("Eye", new Color(1f, 0.3f, 0.3f));
        eye.isAngry = true;
        eye.spread = Spread;
        eye.dropRate = 20f;
        eye.score = 100f;
        return eye.gameObject;
    });

    /// <summary>The eyes that circle a Ghost and fade with it.</summary>
    public static GameObject YellowEye => EngineHost.Prefab("Yellow Eye", () =>
    {
        Eye eye = EyeEnemy("Yellow Eye", new Color(1f, 0.9f, 0.2f));
        eye.spins = true;
        eye.rotateSpeed = 1.5f;
        eye.offsetModifier = 0.2f;
        eye.score = 25f;
        return eye.gameObject;
    });

    static Eye EyeEnemy(string name, Color flashColor)
    {
        GameObject go = Object(name);
        Circle(go, 0.06f);
        Sound(go, name + " death", 0.4f);
        return Enemy<Eye>(go, flashColor);
    }

    public static GameObject Flayer => FlayerEnemy("Flayer", 1f);

    /// <summary>A Flayer that traces its figure eight mirrored.</summary>
    public static GameObject MirroredFlayer => FlayerEnemy("Mirrored Flayer", -1f);

    static GameObject FlayerEnemy(string name, float direction) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name);
        Circle(go, 0.1f);
        Sound(go, "Flayer death", 0.5f);
        var flayer = Enemy<Flayer>(go, new Color(0.4f, 0.9f, 0.4f));
        flayer.direction = direction;
        flayer.xScale = 0.8f;
        flayer.yScale = 0.25f;
        flayer.score = 300f;
        flayer.spore = Spore;
        return go;
    });

    /// <summary>Drifts down from above the screen, then circles.</summary>
    public static GameObject Flounder => EngineHost.Prefab("Flounder", () =>
    {
        GameObject go = Object("Flounder");
        Circle(go, 0.08f);
        Sound(go, "Flounder death", 0.4f);
        var flounder = Enemy<Flounder>(go, new Color(0.3f, 0.6f, 1f));
        flounder.fallSpeed = -0.006f;
        flounder.dropRate = 40f;
        flounder.score = 100f;
        return go;
    });

    /// <summary>Charges tracers from its three tracer points, with yellow eyes circling it.</summary>
    public static GameObject Ghost => EngineHost.Prefab("Ghost", () =>
    {
        GameObject go = Object("Ghost");
        Circle(go, 0.1f);
        Sound(go, "Ghost death", 0.5f);
        Object("Tracer Point L", go.transform, -0.08f, -0.05f);
        Object("Tracer Point M", go.transform, 0f, -0.1f);
        Object("Tracer Point R", go.transform, 0.08f, -0.05f);
        var ghost = Enemy<Ghost>(go, new Color(0.9f, 0.9f, 1f));
        ghost.hasEyes = true;
        ghost.yellowEye = YellowEye;
        ghost.yellowTracer = Tracer;
        ghost.dropRate = 50f;
        ghost.score = 250f;
        return go;
    });

    /// <summary>Swims along curves; its glow warns of the drop shot its Uni Bullet Hell gun fires.</summary>
    public static GameObject SpaceFish => EngineHost.Prefab("SpaceFish", () =>
    {
        GameObject go = Object("SpaceFish");
        Circle(go, 0.1f);
        Sound(go, "SpaceFish death", 0.4f);
        ParticleChild(go, "Glow", false);
        GameObject gun = Object("Drop Shot", go.transform, 0f, -0.08f);
        var shot = gun.AddComponent<UbhRandomShot>();
        shot.m_bulletPrefab = UBHSpread;
        shot.m_bulletNum = 8;
        shot.m_bulletSpeed = 1f;
        var controller = gun.AddComponent<UbhShotCtrl>();
        controller.m_loop = false;
        controller.m_shotList.Add(new UbhShotInfo { m_shotObj = shot });
        var fish = Enemy<SpaceFish>(go, new Color(0.2f, 0.9f, 0.9f));
        fish.dropRate = 50f;
        fish.score = 200f;
        return go;
    });

    /// <summary>Lays eggs, then dashes across the screen leaving afterimages.</summary>
    public static GameObject Spider => EngineHost.Prefab("Spider", () =>
    {
        GameObject go = Object("Spider");
        Circle(go, 0.12f);
        Sound(go, "Spider death", 0.5f);
        Sound(go, "Spider dash", 0.3f);
        var spider = Enemy<Spider>(go, new Color(0.8f, 0.2f, 0.2f));
        spider.spiderEgg = SpiderEgg;
        spider.spiderFade = SpiderFade;
        spider.dropRate = 80f;
        spider.score = 400f;
        return go;
    });

    /// <summary>The Spider's dash afterimage.</summary>
    public static GameObject SpiderFade => EngineHost.Prefab("SpiderFade", () =>
    {
        GameObject go = Object("SpiderFade", layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<SpiderFade>();
        return go;
    });

    /// <summary>Where a SquidMed or an UmbrellaFish will rise from.</summary>
    public static GameObject WarningSign => OneOff("Warning Sign", 1.5f);

    /// <summary>Rises from below laying eggs, then falls firing circling spreads from its eyes.</summary>
    public static GameObject SquidMed => EngineHost.Prefab("SquidMed", () =>
    {
        GameObject go = Object("SquidMed");
        Box(go, 0.2f, 0.24f);
        Body(go);
        Sound(go, "SquidMed death", 0.5f);
        Sound(go, "SquidMed egg", 0.1f);
        var squid = Enemy<SquidMed>(go, new Color(1f, 0.6f, 0.2f));
        squid.eggs = SpiderEgg;
        squid.smallEye = SmallEye;
        squid.warningSign = WarningSign;
        squid.circleSpreadParent = CirclingSpreadParent;
        squid.circleSpread = CirclingSpread;
        squid.circleSpreadEmpty = CirclingSpreadEmpty;
        squid.thrust = 3f;
        squid.fallSpeed = 30f;
        squid.dropRate = 60f;
        squid.score = 500f;
        return go;
    });

    /// <summary>The eyes that circle a SquidMed.</summary>
    public static GameObject SmallEye => EngineHost.Prefab("SmallEye", () =>
    {
        GameObject go = Object("SmallEye");
        Circle(go, 0.03f);
        var eye = Enemy<SmallEye>(go, new Color(1f, 0.9f, 0.6f));
        eye.spins = true;
        eye.dropRate = 10f;
        eye.score = 25f;
        return go;
    });

    public static GameObject StarBurst => EngineHost.Prefab("StarBurst", () =>
    {
        GameObject go = Object("StarBurst");
        Circle(go, 0.1f);
        var starBurst = Enemy<StarBurst>(go, new Color(1f, 1f, 0.5f));
        starBurst.dropRate = 40f;
        starBurst.score = 150f;
        return go;
    });

    /// <summary>Flies down the screen, faster and faster.</summary>
    public static GameObject Strider => EngineHost.Prefab("Strider", () =>
    {
        GameObject go = Object("Strider");
        Box(go, 0.1f, 0.14f);
        Enemy<Strider>(go, new Color(0.5f, 1f, 0.8f)).dropRate = 30f;
        return go;
    });

    /// <summary>The enemy the UmbrellaFish heals.</summary>
    public static GameObject Stringer => EngineHost.Prefab("Stringer", () =>
    {
        GameObject go = Object("Stringer");
        Circle(go, 0.08f);
        Enemy<Stringer>(go, new Color(0.9f, 0.5f, 1f));
        return go;
    });

    /// <summary>Rises from below, then heals the healable enemies in range inside its healing circle.</summary>
    public static GameObject UmbrellaFish => EngineHost.Prefab("UmbrellaFish", () =>
    {
        GameObject go = Object("UmbrellaFish");
        Circle(go, 0.1f);
        Body(go, true);
        Sound(go, "UmbrellaFish rising", 1f);
        Sound(go, "UmbrellaFish healing", 1f);
        ParticleChild(go, "Healing Particles", false);
        GameObject circle = Object("Healing Circle", go.transform);
        Sprite(circle);
        circle.AddComponent<ParticleSystem>().enableEmission = false;
        circle.AddComponent<HealingCircle>();
        var fish = Enemy<UmbrellaFish>(go, new Color(0.4f, 1f, 0.6f));
        fish.healing = EnemyHealing;
        fish.warning = WarningSign;
        fish.dropRate = 50f;
        fish.score = 200f;
        return go;
    });

    /// <summary>The healing an UmbrellaFish gives an enemy, as the enemy's child.</summary>
    public static GameObject EnemyHealing => EngineHost.Prefab("EnemyHealing", () =>
    {
        GameObject go = Object("EnemyHealing");
        ParticleChild(go);
        go.AddComponent<EnemyHealing>();
        return go;
    });

    /// <summary>Dives down the screen; one hit ends it.</summary>
    public static GameObject Viper => EngineHost.Prefab("Viper", () =>
    {
        GameObject go = Object("Viper");
        Box(go, 0.06f, 0.12f);
        Enemy<Viper>(go, new Color(0.3f, 1f, 0.3f)).dropRate = 20f;
        return go;
    });

    /// <summary>A hazard that turns and fires its laser, which sweeps from down-left across the
    /// bottom of the screen.</summary>
    public static GameObject SpreadLaser => EngineHost.Prefab("SpreadLaser", () =>
    {
        GameObject go = Object("SpreadLaser", layer: EnemyBulletLayer);
        Sprite(go);
        Circle(go, 0.08f, true);
        var rotate = go.AddComponent<RotateConstantly>();
        rotate.isRotating = false;
        GameObject beam = Object("EnemyLaser", go.transform, layer: EnemyBulletLayer);
        beam.transform.localRotation = Quaternion.Euler(0f, 0f, 135f);
        var spreadLaser = go.AddComponent<SpreadLaser>();
        spreadLaser.enemyLaser = EnemyLaser(beam);
        spreadLaser.rotateConstantly = rotate;
        spreadLaser.particles = ParticleChild(go);
        return go;
    });
}
