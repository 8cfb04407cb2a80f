// Fel ("fel" in BossManager): the bat witch with her eyes, head, wings and feet, her two lasers and
// three shot controllers, the points her bats follow, her sounds and sonar; the white-out with the
// hanging Fel, the pooled red and black wisps, the scythes, the wisp warnings, the blanks, the
// danger zone, and phase 2's feet with their chains of legs.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static readonly Color FelPurple = new Color(0.6f, 0.1f, 0.9f);

    public static GameObject Fel => EngineHost.Prefab("Fel", () =>
    {
        GameObject go = Object("Fel");
        Circle(go, 0.25f);
        var fel = Enemy<Fel>(go, FelPurple);
        fel.bossName = "Fel";
        // Phase 2 starts at 250 or less.
        fel.health = 500f;
        fel.dropRate = 100f;
        fel.bossMusic = AudioClip.Blank("Fel Theme", 150f);
        fel.eyesSR = Sprite(Object("Eyes", go.transform, 0f, 0.05f));
        fel.headSR = Sprite(Object("Head", go.transform, 0f, 0.1f));
        GameObject wings = Object("Wings", go.transform);
        fel.wingsSR = Sprite(wings);
        fel.wingsAnimator = wings.AddComponent<Animator>();
        fel.feetSR = Sprite(Object("Feet", go.transform, 0f, -0.2f));
        fel.felsLaser = FelLaser(go, "Laser");
        fel.felsSecondLaser = FelLaser(go, "Second Laser");
        fel.scytheParticles = ParticleChild(go, "Scythe Particles");
        fel.laserParticles = ParticleChild(go, "Laser Particles");
        fel.scytheParticles.playOnAwake = fel.laserParticles.playOnAwake = false;
        foreach (var (x, y) in new[] { (-0.3f, 0.1f), (0.3f, 0.1f), (-0.15f, -0.1f), (0.15f, -0.1f) })
            fel.batFollowPoints.Add(Object("Bat Follow Point", go.transform, x, y).transform);

        GameObject line = Object("Laser Bullets", go.transform, 0f, -0.15f);
        fel.laserBulletController = ShotCtrl(line, 6, 0.6f, Shot<UbhLinearLockOnShot>(line, UBHSpread, 6, 2f));
        GameObject scatter = Object("Random Shot", go.transform, 0f, -0.15f);
        fel.randomShotController = ShotCtrl(scatter, 8, 0.4f, Scatter(scatter, UBHSpread, 3, 1f, 180f, 120f));
        GameObject screech = Object("Screech Shot", go.transform);
        fel.screechAttackController = ShotCtrl(screech, 1, 0.6f, Fan(screech, UBHSpread, 18, 0.8f, 180f, 20f, 3f));
        fel.screechAttackController.m_loop = true;

        fel.screechAttackSound = Sound(go, "Screech Attack", 8f);
        fel.flappingSound = Sound(go, "Flapping", 1f, true);
        fel.flappingSound.playOnAwake = true;
        fel.flappingSound.volume = 0f;
        fel.felMove = Sound(go, "Fel Move", 0.5f);
        fel.bigScreech = Sound(go, "Big Screech", 2f);
        fel.felLaserSound = Sound(go, "Fel Laser", 3f);
        fel.felPreFireLaserSound = Sound(go, "Fel Laser Charge", 1.5f);
        fel.entitySoundManager = go.AddComponent<EntitySoundManager>();
        for (int i = 1; i <= 3; i++)
            fel.entitySoundManager.soundEffects.Add(Sound(go, "Sonar " + i, 1f));

        fel.whiteOut = WhiteOut;
        fel.redWisp = Wisp("Red Wisp", new Color(1f, 0.2f, 0.2f));
        fel.blackWisp = Wisp("Black Wisp", new Color(0.3f, 0.3f, 0.3f));
        fel.batsObjectPool = EngineHost.Prefab("Bats", () =>
        {
            GameObject pool = Object("Bats");
            pool.AddComponent<GameObjectPool>();
            return pool;
        });
        fel.scythe = FelsScythe;
        fel.scytheSpawnPoints = new List<Vector3> { new Vector3(-1.6f, 1f), new Vector3(1.6f, 1f), new Vector3(-0.8f, 1.1f), new Vector3(0.8f, 1.1f) };
        fel.wispBulletWarningLeft = WispBulletWarning("Left", 270f);
        fel.wispBulletWarningRight = WispBulletWarning("Right", 90f);
        fel.wispBulletWarningUp = WispBulletWarning("Up", 0f);
        fel.felBlank = FelBlank;
        for (int i = 0; i < 8; i++)
            fel.blankSpawnPointsDiagonal.Add(new Vector3(-1.75f + 0.5f * i, 1.05f - 0.3f * i));
        for (int i = 0; i < 12; i++)
            fel.blankSpawnPointsFullScreen.Add(new Vector3(-1.8f + 0.6f * (i % 4) + 0.3f * (i / 4 % 2), 1f - 0.45f * (i / 4)));
        fel.wispDangerZone = WispDangerZone;
        fel.felFoot = FelFoot;
        return go;
    });

    /// <summary>A laser under Fel, shown (with its sprite) only while it fires.</summary>
    static EnemyLaser FelLaser(GameObject fel, string name)
    {
        GameObject beam = Object(name, fel.transform, 0f, -0.1f, layer: EnemyBulletLayer);
        Sprite(beam).enabled = false;
        return EnemyLaser(beam);
    }

    public static GameObject FelBlank => OneOff("Fel Blank", 0.5f);

    /// <summary>The white-out that fades in with Fel, with the hanging Fel that phase 2 fades in
    /// and out (its second FadeInHandler).</summary>
    public static GameObject WhiteOut => EngineHost.Prefab("White Out", () =>
    {
        GameObject go = Object("White Out", layer: BackgroundLayer);
        var fade = go.AddComponent<FadeInHandler>();
        fade.spriteRenderer = Sprite(go);
        fade.fadeOnStart = true;
        ParticleChild(go, "White Out Particles");
        GameObject hanging = Object("Fel Hanging", go.transform, 0f, 0.9f, layer: BackgroundLayer);
        hanging.AddComponent<FadeInHandler>().spriteRenderer = Sprite(hanging);
        hanging.GetComponent<SpriteRenderer>().color = Color.clear;
        return go;
    });

    /// <summary>A wisp of Fel's swarm: it follows a point near her, and shots kill it.</summary>
    static GameObject Wisp(string name, Color color) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name);
        Circle(go, 0.04f);
        ParticleChild(go, "Wisp Particles");
        Enemy<Wisp>(go, color);
        return go;
    });

    /// <summary>Fades in, spins up, then is thrown at where the ship was.</summary>
    public static GameObject FelsScythe => EngineHost.Prefab("FelsScythe", () =>
    {
        GameObject go = Object("FelsScythe");
        Circle(go, 0.1f, true);
        Body(go);
        go.AddComponent<ParticleSystem>();
        var scythe = Enemy<FelsScythe>(go, FelPurple);
        scythe.force = 50f;
        scythe.scytheSparkle = OneOff("Scythe Sparkle", 0.3f);
        scythe.spin = Sound(go, "Scythe Spin", 0.5f, true);
        scythe.fire = Sound(go, "Scythe Throw", 0.5f);
        var fade = go.AddComponent<FadeInHandler>();
        fade.spriteRenderer = go.GetComponent<SpriteRenderer>();
        fade.spriteRenderer.color = Color.clear;
        fade.fadeOnStart = true;
        fade.runAfterFadeIn.AddListener(scythe.StartRotating);
        return go;
    });

    /// <summary>Marks a screen edge, then sends one weaving wisp bullet across from it.</summary>
    static GameObject WispBulletWarning(string side, float angle) => EngineHost.Prefab("Wisp Bullet Warning " + side, () =>
    {
        GameObject go = Object("Wisp Bullet Warning " + side, layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<OneOffSprite>().lifetime = 1.5f;
        UbhShotCtrl shot = ShotCtrl(go, 1, 0.1f, Fan(go, UBHSpread, 1, 1.5f, angle, 0f, 4f));
        shot.m_startOnAwake = true;
        shot.m_startOnAwakeDelay = 1f;
        return go;
    });

    /// <summary>The wisps swirling at the bottom while the legs reach out.</summary>
    public static GameObject WispDangerZone => EngineHost.Prefab("Wisp Danger Zone", () =>
    {
        GameObject go = Object("Wisp Danger Zone", layer: EnemyBulletLayer);
        var zone = go.AddComponent<PolygonCollider2D>();
        zone.isTrigger = true;
        zone.points = new[] { new Vector2(-2.3f, -1.3f), new Vector2(2.3f, -1.3f), new Vector2(0f, -0.9f) };
        ParticleChild(go, "Wisps Left");
        ParticleChild(go, "Wisps Right");
        return go;
    });

    /// <summary>A foot that stretches to a bottom corner, growing its chain of legs behind it.</summary>
    public static GameObject FelFoot => EngineHost.Prefab("FelFoot", () =>
    {
        GameObject go = Object("FelFoot");
        Sprite(go);
        go.AddComponent<Animator>();
        var foot = go.AddComponent<FelFoot>();
        foot.felLeg = FelLeg.GetComponent<FelLeg>();
        foot.felBlank = FelBlank;
        return go;
    });

    /// <summary>A leg segment: shots pass it, it hurts the ship it touches, and it fires along or
    /// across the chain when told. It grows the next segment by copying itself.</summary>
    public static GameObject FelLeg => EngineHost.Prefab("FelLeg", () =>
    {
        GameObject go = Object("FelLeg");
        Circle(go, 0.05f, true);
        var leg = Enemy<FelLeg>(go, FelPurple);
        leg.felLeg = leg;
        leg.shootRight = LegShot(go, "Shoot Right", c => Fan(c, UBHSpread, 1, 1f, 270f, 0f));
        leg.shootLeft = LegShot(go, "Shoot Left", c => Fan(c, UBHSpread, 1, 1f, 90f, 0f));
        leg.shootRandomRight = LegShot(go, "Shoot Random Right", c => Scatter(c, UBHSpread, 2, 1f, 270f, 60f));
        leg.shootRandomLeft = LegShot(go, "Shoot Random Left", c => Scatter(c, UBHSpread, 2, 1f, 90f, 60f));
        leg.shootAtPlayer = LegShot(go, "Shoot At Player", c => Shot<UbhLinearLockOnShot>(c, UBHSpread, 1, 1.2f));
        return go;
    });

    static UbhShotCtrl LegShot(GameObject leg, string name, System.Func<GameObject, UbhBaseShot> shot)
    {
        GameObject go = Object(name, leg.transform);
        return ShotCtrl(go, 1, 0.1f, shot(go));
    }
}
