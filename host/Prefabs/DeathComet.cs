// The Death Comet (BossManager's "deathComet"): its manager, the intro comet and the fighting one
// with its eyes, torso and patterns, and what it brings: orbiting skulls, spearheads, tentacles,
// the psychedelic background, the human face, the gun, the crosses and the swords.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public static partial class Prefabs
{
    static readonly Color CometColor = new Color(0.4f, 0.9f, 1f);
    static readonly Color CometFaded = new Color(1f, 1f, 1f, 0f);

    /// <summary>The boss's root: it brings the intro comet, and its end ends the boss wave.</summary>
    public static GameObject DeathCometBoss => EngineHost.Prefab("DeathCometManager", () =>
    {
        GameObject go = Object("DeathCometManager");
        go.AddComponent<DeathCometManager>().deathComet = CometIntro;
        return go;
    });

    /// <summary>What both comets have: the sprite, particles and sounds in the order the code
    /// indexes them (fly in, human face, move).</summary>
    static DeathComet Comet(string name)
    {
        GameObject go = Object(name);
        go.AddComponent<ParticleSystem>();
        Sound(go, "Comet Fly In", 6f);
        Sound(go, "Human Face", 1.5f);
        Sound(go, "Comet Move", 0.4f);
        return Enemy<DeathComet>(go, CometColor);
    }

    /// <summary>The comet flying in above the screen, out of reach, then handing over to the
    /// fighting comet.</summary>
    static GameObject CometIntro => EngineHost.Prefab("DeathCometIntro", () =>
    {
        DeathComet comet = Comet("DeathCometIntro");
        comet.realDeathComet = FightingComet;
        return comet.gameObject;
    });

    static GameObject FightingComet => EngineHost.Prefab("DeathComet", () =>
    {
        DeathComet comet = Comet("DeathComet");
        GameObject go = comet.gameObject;
        Circle(go, 0.22f);
        comet.bossName = "Death Comet";
        comet.health = 600f;
        comet.score = 1500f;
        comet.dropRate = 100f;
        comet.audioClip = AudioClip.Blank("Death Comet Theme", 150f);
        comet.deathCometEyes = Sprite(Object("Eyes", go.transform, 0f, 0.03f));
        comet.deathCometEyes.enabled = false;
        GameObject torso = Object("Torso", go.transform, 0f, -0.8f);
        comet.torso = Sprite(torso, CometColor);
        comet.torso.enabled = false;
        torso.AddComponent<ParticleSystem>().playOnAwake = false;
        torso.AddComponent<DeathCometTorso>();
        comet.drips = Object("Drips", go.transform, 0f, -0.15f).AddComponent<ParticleSystem>();
        comet.deathCometProfileOne = new PostProcessProfile("Death Comet Face");
        comet.deathCometProfileTwo = new PostProcessProfile("Death Comet Body");

        UbhShotCtrl rain = ShotCtrl("Rain Shot", go.transform);
        AddShot<UbhRandomShot>(rain, UBHSpread, 8, 0.9f, 0.5f, 4).m_randomRangeSize = 150f;
        UbhShotCtrl wave = ShotCtrl("Wave Shot", go.transform);
        var waveShot = AddShot<UbhSinWaveBulletNwayShot>(wave, UBHSpread, 9, 0.8f, 0.6f, 4);
        waveShot.m_waveSpeed = 4f;
        waveShot.m_waveRangeSize = 15f;
        UbhShotCtrl ring = ShotCtrl("Ring Shot", go.transform);
        var ringShot = AddShot<UbhSinWaveBulletNwayShot>(ring, UBHSpread, 24, 0.7f, 0.8f, 3);
        ringShot.m_waveSpeed = 0f;
        comet.ubhShots = new List<UbhShotCtrl> { rain, wave, ring };
        comet.headShot = ShotCtrl("Head Shot", go.transform);
        AddShot<UbhRandomShot>(comet.headShot, UBHSpread, 16, 1f, 0.1f).m_randomRangeSize = 360f;

        comet.tinySwordSpawnPoints = new List<Vector3>();
        for (int i = 0; i < 8; i++)
            comet.tinySwordSpawnPoints.Add(Quaternion.Euler(0f, 0f, i * 45f) * new Vector3(0.35f, 0f, 0f));

        comet.skull = CometSkull;
        comet.spearhead = CometSpearhead;
        comet.tentacle = Tentacle("Tentacle", -1);
        comet.tentacleAbove = Tentacle("TentacleAbove", 2);
        comet.psychedelicParticleManager = PsychedelicParticleManager;
        comet.humanFace = OneOff("Human Face", 0.9f);
        comet.deathCometGun = CometGun;
        comet.cross = CometCross;
        comet.deathCometSword = CometSword;
        comet.deathCometTinySword = SwordProjectile("DeathCometTinySword", true);
        return go;
    });

    /// <summary>Orbits the comet and fires short random spreads down the screen.</summary>
    static GameObject CometSkull => EngineHost.Prefab("Skull", () =>
    {
        GameObject go = Object("Skull");
        Circle(go, 0.07f);
        go.AddComponent<ParticleSystem>();
        var skull = Enemy<Skull>(go, new Color(0.9f, 0.9f, 0.8f));
        skull.ubhShotCtrl = ShotCtrl("Skull Shot", go.transform);
        AddShot<UbhRandomShot>(skull.ubhShotCtrl, UBHSpread, 3, 1f, 0.3f, 3).m_randomRangeSize = 30f;
        return go;
    });

    /// <summary>Dives down the screen, its two guns firing down and to the side from the start.</summary>
    static GameObject CometSpearhead => EngineHost.Prefab("Spearhead", () =>
    {
        GameObject go = Object("Spearhead");
        Circle(go, 0.06f);
        var spearhead = Enemy<Spearhead>(go, new Color(1f, 0.3f, 0.5f));
        spearhead.shotLeft = SpearheadGun(go, "Left Gun", 150f);
        spearhead.shotRight = SpearheadGun(go, "Right Gun", 210f);
        return go;
    });

    static UbhShotCtrl SpearheadGun(GameObject spearhead, string name, float angle)
    {
        UbhShotCtrl gun = ShotCtrl(name, spearhead.transform, true);
        gun.m_startOnAwake = true;
        var shot = AddShot<UbhRandomShot>(gun, UBHSpread, 1, 1.2f, 0.4f);
        shot.m_randomCenterAngle = angle;
        shot.m_randomRangeSize = 10f;
        return gun;
    }

    /// <summary>A chain of nodes under one root: the head leads (from the side or from above, at
    /// <paramref name="start"/>; -1 picks), each node trails the one ahead of it, and a kill
    /// unwinds from the head round to the tail and back up the chain.</summary>
    static GameObject Tentacle(string name, int start) => EngineHost.Prefab(name, () =>
    {
        GameObject root = Object(name);
        TentacleNode head = null, ahead = null;
        for (int i = 0; i < 12; i++)
        {
            GameObject go = Object("Node " + i, root.transform, 0f, 0.1f * i);
            Circle(go, 0.05f - 0.002f * i);
            var node = Enemy<TentacleNode>(go, new Color(0.6f, 0.2f, 0.7f));
            node.childSR = Sprite(Object("Sucker", go.transform));
            node.parent = root.transform;
            node.isLeader = head == null;
            node.leader = ahead;
            node.previousNode = ahead;
            head = head ?? node;
            node.headNode = head;
            ahead = node;
        }
        head.previousNode = ahead;
        head.startPositionInt = start;
        return root;
    });

    /// <summary>Background particle systems that play in turn behind phase 2 and 3.</summary>
    static GameObject PsychedelicParticleManager => EngineHost.Prefab("PsychedelicParticleManager", () =>
    {
        GameObject go = Object("PsychedelicParticleManager", layer: BackgroundLayer);
        var manager = go.AddComponent<PsychedelicManager>();
        for (int i = 0; i < 3; i++)
        {
            GameObject layer = Object("Psychedelic " + (i + 1), go.transform, layer: BackgroundLayer);
            var particles = layer.AddComponent<ParticleSystem>();
            particles.playOnAwake = false;
            layer.AddComponent<ParticleSystemRenderer>().sortingOrder = i - 20;
            manager.particleSystems.Add(particles);
        }
        return go;
    });

    /// <summary>Fades in beside the head and shoots it (the bullet flies on to the right).</summary>
    static GameObject CometGun => EngineHost.Prefab("DeathCometGun", () =>
    {
        GameObject go = Object("DeathCometGun");
        Sprite(go).color = CometFaded;
        go.AddComponent<Animator>();
        go.AddComponent<ParticleSystem>();
        Sound(go, "Gun Shot", 1.2f);
        var gun = go.AddComponent<DeathCometGun>();
        gun.gunFlash = OneOff("Gun Flash", 0.2f);
        gun.deathCometGunBullet = CometGunBullet;
        gun.deathCometBulletParticle = Object("Bullet Particles", go.transform, 0.45f, 0.22f).AddComponent<ParticleSystem>();
        gun.deathCometBulletParticle.playOnAwake = false;
        gun.deathCometBulletParticle.loop = false;
        gun.deathCometBulletParticle.duration = 0.3f;
        return go;
    });

    static GameObject CometGunBullet => EngineHost.Prefab("DeathCometGunBullet", () =>
    {
        GameObject go = Object("DeathCometGunBullet");
        go.AddComponent<Animator>();
        Bullet<EnemyBullet>(go, 0.04f).speed = 200f;
        return go;
    });

    /// <summary>Fades in and sends three swords at the ship.</summary>
    static GameObject CometCross => EngineHost.Prefab("DeathCometCross", () =>
    {
        GameObject go = Object("DeathCometCross", layer: BackgroundLayer);
        Sprite(go).color = CometFaded;
        go.AddComponent<ParticleSystem>();
        go.AddComponent<DeathCometCross>().sword = SwordProjectile("DeathCometSwordProjectile", false);
        return go;
    });

    /// <summary>The big sword that turns to the head and stabs it.</summary>
    static GameObject CometSword => EngineHost.Prefab("DeathCometSword", () =>
    {
        GameObject go = Object("DeathCometSword", layer: BackgroundLayer);
        Sprite(go).color = CometFaded;
        go.AddComponent<ParticleSystem>().playOnAwake = false;
        Sound(go, "Sword Stab", 0.8f);
        go.AddComponent<DeathCometSword>();
        return go;
    });

    /// <summary>A sword bullet with a trail of bullets: flung at the ship, or (tiny) waiting to be
    /// sent along its own right.</summary>
    static GameObject SwordProjectile(string name, bool tiny) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name);
        Sound(go, "Sword Appear", 0.3f);
        Sound(go, "Sword Fly", 0.6f);
        var sword = Bullet<DeathCometSwordProjectile>(go, tiny ? 0.03f : 0.05f, true);
        sword.tinySword = tiny;
        sword.force = tiny ? 120f : 150f;
        UbhShotCtrl trail = ShotCtrl("Sword Trail", go.transform, true);
        AddShot<UbhRandomShot>(trail, UBHSpread, 1, 0.3f, 0.25f).m_randomRangeSize = 60f;
        return go;
    });
}
