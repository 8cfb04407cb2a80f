// Vaktern ("vaktern" in BossManager): the eye with its body, shield and lightning, its three forms'
// shot controllers and particles, the ExplosionShot it sweeps out in form 1 and the VakternShot
// orbs of forms 2 and 3, each with their bullets.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>What a dying orb fires at the ship: it flies along its own right axis.</summary>
    public static GameObject VakternOrbBullet => EngineHost.Prefab("Vaktern Orb Bullet", () =>
    {
        // A plain EnemyBullet built with 0.03 passed to Bullet and a speed of 100. VakternShot
        // below hands it out as the bullet its orbs fire.
        var bullet = Bullet<EnemyBullet>(Object("Vaktern Orb Bullet"), 0.03f);
        bullet.speed = 100f;
        return bullet.gameObject;
    });

    public static GameObject ExplosionShot => EngineHost.Prefab("Explosion Shot", () =>
    {
        GameObject go = Object("Explosion Shot", layer: EnemyBulletLayer);
        Sprite(go);
        var explosionShot = go.AddComponent<ExplosionShot>();
        // The same fan component is kept on the ExplosionShot and given to the controller on the
        // next line, so both work on one shot. The controller itself is not stored.
        explosionShot.UbhSinWaveBulletNwayShot = Fan(go, UBHSpread, 5, 0.9f, 0f, 12f, 4f);
        ShotCtrl(go, 2, 0.3f, explosionShot.UbhSinWaveBulletNwayShot);
        return go;
    });

    public static GameObject VakternShot => EngineHost.Prefab("Vaktern Shot", () =>
    {
        // Tagged and layered like an enemy but built without Enemy<T>, so it gets no Animator and
        // no smallEnergyPickup assignment.
        GameObject go = Object("Vaktern Shot", tag: "Enemy", layer: EnemyLayer);
        Sprite(go, new Color(0.5f, 0.9f, 1f));
        Body(go);
        Circle(go, 0.06f);
        var shot = go.AddComponent<VakternShot>();
        shot.bullet = VakternOrbBullet;
        shot.rotationSpeed = 180f;
        shot.deathTime = 5f;
        shot.fallSound = Sound(go, "Orb Fall", 0.6f);
        return go;
    });

    public static GameObject Vaktern => EngineHost.Prefab("Vaktern", () =>
    {
        GameObject go = Object("Vaktern");
        Circle(go, 0.12f);
        go.AddComponent<ParticleSystem>();
        var eye = Enemy<VakternEye>(go, new Color(0.5f, 0.9f, 1f));
        eye.bossName = "Vaktern";
        eye.bossMusic = AudioClip.Blank("Vaktern Theme", 120f);
        eye.dropRate = 100f;
        eye.score = 1500f;
        eye.formSwitchSound = Sound(go, "Form Switch", 1f);

        GameObject body = Object("Body", go.transform);
        eye.vakternsBodySr = Sprite(body);
        eye.vakternsBodyAnimator = body.AddComponent<Animator>();
        // The shield has its own "Shield" tag on the enemy layer and a circle of radius 0.25,
        // about twice the eye's 0.12.
        GameObject shield = Object("Shield", go.transform, tag: "Shield", layer: EnemyLayer);
        Circle(shield, 0.25f);
        eye.vakternsShieldSr = Sprite(shield, new Color(0.5f, 0.9f, 1f));
        shield.AddComponent<Animator>();
        shield.AddComponent<VakternShield>();
        GameObject lightning = Object("Lightning", go.transform);
        Sprite(lightning);
        lightning.AddComponent<Animator>();
        lightning.AddComponent<VakternLightning>().formShocks = new List<string> { "form1Shock", "form2Shock" };

        // Local helper sharing go: each particle system is a child of the eye and stays idle until
        // something plays it.
        ParticleSystem Particles(string name)
        {
            var particles = Object(name, go.transform).AddComponent<ParticleSystem>();
            particles.playOnAwake = false;
            return particles;
        }
        eye.lightningParticles = Particles("Lightning Particles");
        eye.circleParticles = Particles("Circle Particles");
        eye.bodyParticles1 = Particles("Body Particles Still");
        eye.bodyParticles2 = Particles("Body Particles Moving");

        // Each form's pattern lives on its own child, with its own controller.
        GameObject form1 = Object("Form 1 Shot", go.transform);
        eye.form1ShotCtrl = ShotCtrl(form1, 2, 0.6f, Fan(form1, UBHSpread, 16, 0.8f, 180f, 22.5f));
        GameObject form2 = Object("Form 2 Shot", go.transform);
        eye.form2ShotCtrl = ShotCtrl(form2, 1, 0.5f, Scatter(form2, UBHSpread, 10, 1f, 180f, 360f));
        GameObject form3 = Object("Form 3 Shot", go.transform);
        eye.form3ShotCtrl = ShotCtrl(form3, 3, 0.4f, Fan(form3, UBHSpread, 7, 1.1f, 180f, 18f, 3f));

        eye.explosionShotObj = ExplosionShot;
        // Four points mirrored about x = 0: the outer pair at ±0.8 with y 0.1, the inner pair at
        // ±0.45 with y 0.45.
        eye.explosionShotSpawnLocations = new List<Vector2> { new(-0.8f, 0.1f), new(-0.45f, 0.45f), new(0.45f, 0.45f), new(0.8f, 0.1f) };
        eye.vakternShotObj = VakternShot;
        // Three orb points, all on the right side (x 0.4 to 0.6), stepping down from y 0.3 to
        // -0.4.
        eye.vakternShotSpawnLocations = new List<Vector2> { new(0.5f, 0.3f), new(0.6f, -0.1f), new(0.4f, -0.4f) };
        // Four drop points on the line y = 1.2, with x running from 0.4 to 1.9 in steps of 0.5.
        eye.vakternShotDropSpawnLocations = new List<Vector2> { new(0.4f, 1.2f), new(0.9f, 1.2f), new(1.4f, 1.2f), new(1.9f, 1.2f) };
        return go;
    });
}
