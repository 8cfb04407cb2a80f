// The SquidBoss ("calamaro" in BossManager): the squid with its big eye, its two lasers and its
// spread shoot point, the pink eyes that circle it, the blackout of its sine-wave attack, the
// warnings that send its flyers up, and the final form it becomes below 30% health, with its eye
// rings, fog and eye-ball shot.
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject SquidBoss => EngineHost.Prefab("SquidBoss", () =>
    {
        GameObject go = Object("SquidBoss");
        Circle(go, 0.3f);
        var squid = Enemy<SquidBoss>(go, new Color(1f, 0.4f, 0.7f));
        squid.bossName = "Calamaro";
        squid.dropRate = 100f;
        squid.score = 1000f;
        // 0 to 2 screech, 3 the big wave (code that never runs), 4 the lasers, 5 the sine spread,
        // 6 the death, 7 a move, 8 the body vanishing.
        foreach (string sound in new[] { "Screech 1", "Screech 2", "Screech 3", "Big Wave" })
            Sound(go, "Squid " + sound, 1.5f);
        Sound(go, "Squid Lasers", 4.5f);
        Sound(go, "Squid Sine Spread", 0.2f);
        Sound(go, "Squid Death", 2f);
        Sound(go, "Squid Move", 0.3f);
        Sound(go, "Squid Vanish", 0.5f);

        GameObject eye = Object("Eye", go.transform, 0f, 0.05f);
        Circle(eye, 0.08f);
        Enemy<SquidBossEye>(eye, new Color(1f, 0.4f, 0.7f));
        squid.theEye = eye;
        squid.laserScript = SquidLaser(go, "Laser Left");
        squid.laserScript1 = SquidLaser(go, "Laser Right");
        GameObject shootPoint = Object("Spread Shoot Point", go.transform, 0f, -0.2f);
        squid.spreadShootPoint = shootPoint.transform;
        squid.multiShot = ShotCtrl(shootPoint, 1, 0.1f, Fan(shootPoint, UBHSpread, 24, 0.8f, 180f, 15f, 4f));

        squid.blackout = Blackout;
        squid.laserGlow = Picture("Laser Glow");
        squid.pinkEye = PinkEye;
        squid.sineSpread = SineSpread;
        squid.dumbSpread = Spread;
        squid.bigSpread = BigSpread;
        squid.squidBossFade = EngineHost.Prefab("Squid Boss Fade", () =>
        {
            GameObject fade = Object("Squid Boss Fade", layer: BackgroundLayer);
            Sprite(fade);
            fade.AddComponent<SpiderFade>();
            return fade;
        });
        squid.spiderEggs = SpiderEgg;
        squid.squidBossFlyerWarning = SquidBossFlyerWarning;
        squid.explosions = Explosions;
        squid.finalForm = SquidBossFinalForm;
        return go;
    });

    /// <summary>A laser under the squid, pointing down until it turns.</summary>
    static EnemyLaser SquidLaser(GameObject squid, string name)
    {
        GameObject beam = Object(name, squid.transform, 0f, -0.1f, layer: EnemyBulletLayer);
        beam.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
        return EnemyLaser(beam);
    }

    /// <summary>The eyes that circle the squid and its final form.</summary>
    public static GameObject PinkEye => EngineHost.Prefab("Pink Eye", () =>
    {
        Eye eye = EyeEnemy("Pink Eye", new Color(1f, 0.5f, 0.8f));
        eye.spins = true;
        eye.rotateSpeed = 1f;
        eye.offsetModifier = 0.45f;
        eye.dropRate = 10f;
        eye.score = 25f;
        return eye.gameObject;
    });

    /// <summary>Darkens the screen while it is there.</summary>
    public static GameObject Blackout => EngineHost.Prefab("Blackout", () =>
    {
        GameObject go = Object("Blackout", layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<Blackout>();
        return go;
    });

    /// <summary>Heads for the point it is given, swaying; no trail, and gone once it is off the
    /// screen's bottom.</summary>
    public static GameObject SineSpread => EngineHost.Prefab("Sine Spread", () =>
    {
        Spread spread = SpreadBullet("Sine Spread");
        spread.sineWave = true;
        spread.deathTime = 4f;
        return spread.gameObject;
    });

    /// <summary>Marks where a flyer comes up from below the screen a second later.</summary>
    public static GameObject SquidBossFlyerWarning => EngineHost.Prefab("Squid Boss Flyer Warning", () =>
    {
        GameObject go = Object("Squid Boss Flyer Warning", layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<OneOffSprite>().lifetime = 1.5f;
        var spawner = Object("Flyer Spawner", go.transform, 0f, -0.6f).AddComponent<PrefabSpawner>();
        spawner.timeToWaitBeforeSpawning = 1f;
        spawner.numberOfObjectsToSpawn = 1;
        spawner.objectToSpawn = SquidBossFlyer;
        return go;
    });

    /// <summary>Rises fast through the screen and hurts what it meets; shots pass it.</summary>
    public static GameObject SquidBossFlyer => EngineHost.Prefab("SquidBossFlyer", () =>
    {
        GameObject go = Object("SquidBossFlyer");
        Box(go, 0.12f, 0.3f, true);
        Body(go);
        Enemy<SquidBossFlyer>(go, new Color(1f, 0.4f, 0.7f)).force = 150f;
        go.layer = EnemyBulletLayer;
        return go;
    });

    public static GameObject SquidBossFinalForm => EngineHost.Prefab("SquidBossFinalForm", () =>
    {
        GameObject go = Object("SquidBossFinalForm");
        Circle(go, 0.35f);
        var form = Enemy<SquidBossFinalForm>(go, new Color(0.7f, 0.2f, 1f));
        // 0 the awakening, whose length less 1.5 s the form waits before it can be hit; 1 a move.
        Sound(go, "Final Form Awakening", 4f);
        Sound(go, "Final Form Move", 0.3f);
        ParticleChild(go).playOnAwake = false;
        GameObject shot = Object("Eye Ball Shot", go.transform, 0f, -0.1f);
        form.eyeBallShot = ShotCtrl(shot, 1, 0.1f, Fan(shot, UBHSpread, 12, 1f, 180f, 14f, 5f));
        form.fogSpawnerRight = form.fogSpawnerLeft = EngineHost.Prefab("Fog Spawner", () =>
        {
            GameObject fog = Object("Fog Spawner", layer: BackgroundLayer);
            fog.AddComponent<ParticleSystem>();
            fog.AddComponent<FogSpawner>();
            return fog;
        });
        form.blackout = Blackout;
        form.pinkEye = PinkEye;
        form.explosions = Explosions.ToList();
        return go;
    });
}
