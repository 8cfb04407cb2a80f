// The LaughingDevil ("gojin" in BossManager): the face with its teeth, the body and the two hands
// it lets go of in its final phase (each hand with its swipe, pinch and slide-down shots, its
// portal and its mega bomb), its gravity spit, its tears, its demon fire, and the clones that drop
// bullet bombs.
using UnityEngine;

public static partial class Prefabs
{
    static readonly Color DevilRed = new Color(0.9f, 0.1f, 0.15f);

    public static GameObject LaughingDevil => EngineHost.Prefab("LaughingDevil", () =>
    {
        GameObject go = Object("LaughingDevil");
        Circle(go, 0.25f);
        var devil = Enemy<LaughingDevil>(go, DevilRed);
        devil.bossName = "Gojin";
        devil.dropRate = 100f;
        devil.score = 1200f;
        Sound(go, "Demon Fire", 3f, true);
        devil.teeth = Teeth(go);
        devil.tearDrop = EngineHost.Prefab("TearSpawner", () =>
        {
            GameObject tear = Object("TearSpawner");
            tear.AddComponent<TearSpawner>().tearDrop = BigSpread;
            return tear;
        });
        devil.gojinClone = LaughingDevilClone;
        devil.demonFireParticles = EngineHost.Prefab("Demon Fire", () =>
        {
            GameObject fire = Object("Demon Fire", layer: BackgroundLayer);
            fire.AddComponent<ParticleSystem>();
            return fire;
        });
        GameObject spit = Object("Gravity Spit", go.transform, 0f, -0.15f);
        devil.gravitySpitShot = ShotCtrl(spit, 6, 0.25f, Scatter(spit, UBHSpread, 4, 1.2f, 180f, 50f));

        // The body waits, unseen, under the face until the final phase lets it go.
        GameObject body = Object("Body", go.transform, 0f, -0.83f);
        devil.body = Sprite(body);
        devil.body.color = Color.clear;
        devil.bodyScript = body.AddComponent<LaughingDevilBody>();
        devil.bodyParticles = ParticleChild(body, "Body Particles");
        devil.leftHand = DevilHand(go, "Left", -1f);
        devil.rightHand = DevilHand(go, "Right", 1f);
        return go;
    });

    /// <summary>A face's teeth, which cry, laugh and die.</summary>
    static GameObject Teeth(GameObject face)
    {
        GameObject teeth = Object("Teeth", face.transform, 0f, -0.1f, layer: face.layer);
        Sprite(teeth);
        teeth.AddComponent<Animator>();
        return teeth;
    }

    /// <summary>A hand, held (hidden) where it rests between its moves, below the face on its side.</summary>
    static LaughingDevilHand DevilHand(GameObject devil, string side, float x)
    {
        GameObject go = Object(side + " Hand", devil.transform, 1.14f * x, -1.2f);
        go.transform.localRotation = Quaternion.Euler(0f, 0f, -243.348f * -x);
        Circle(go, 0.12f);
        var hand = Enemy<LaughingDevilHand>(go, DevilRed);
        hand.hand = side;
        ParticleChild(go, "Hand Particles");
        GameObject swipe = Object("Swipe Shot", go.transform);
        hand.swipeShot = ShotCtrl(swipe, 1, 0.15f, Scatter(swipe, UBHSpread, 2, 1f, 180f, 70f));
        GameObject pinch = Object("Pinch Shot", go.transform);
        hand.pinchShot = ShotCtrl(pinch, 1, 0.3f, Fan(pinch, UBHSpread, 5, 1f, 180f, 18f));
        GameObject slide = Object("Slide Down Shot", go.transform);
        hand.slideDownShot = ShotCtrl(slide, 1, 0.2f, Fan(slide, UBHSpread, 2, 1.2f, 90f, 20f), Fan(slide, UBHSpread, 2, 1.2f, 270f, 20f));
        hand.swipeShot.m_loop = hand.pinchShot.m_loop = hand.slideDownShot.m_loop = true;
        hand.megaBullet = MegaBomb;
        hand.vortex = SwirlingVortex;
        return hand;
    }

    public static GameObject RedCoverExplosion => OneOff("Red Cover Explosion", 0.6f);

    /// <summary>Charges for three seconds in the hand, then bursts down the screen.</summary>
    public static GameObject MegaBomb => EngineHost.Prefab("MegaBomb", () =>
    {
        GameObject go = Object("MegaBomb");
        Sprite(go);
        go.AddComponent<Animator>();
        // 0 the charge, heard from the start until it fades; 1 the burst.
        Sound(go, "Charge Loop", 1f, true).playOnAwake = true;
        Sound(go, "Laser 3", 1f);
        var bomb = go.AddComponent<MegaBomb>();
        bomb.centerAngle = 180f;
        GameObject shot = Object("Bomb Shot", go.transform);
        bomb.bombShot = ShotCtrl(shot, 4, 0.3f, Scatter(shot, UBHSpread, 10, 1.4f, 180f, 100f));
        return go;
    });

    /// <summary>The hands' portal: turns to the ship, then leaves a red explosion.</summary>
    public static GameObject SwirlingVortex => EngineHost.Prefab("SwirlingVortex", () =>
    {
        GameObject go = Object("SwirlingVortex", layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<SwirlingVortex>().redCoverExplosion = RedCoverExplosion;
        return go;
    });

    /// <summary>A clone of the face that moves off, laughs and leaves a bullet bomb.</summary>
    public static GameObject LaughingDevilClone => EngineHost.Prefab("LaughingDevilClone", () =>
    {
        GameObject go = Object("LaughingDevilClone");
        Circle(go, 0.2f);
        var clone = Enemy<LaughingDevilClone>(go, DevilRed);
        clone.teeth = Teeth(go);
        ParticleChild(go, "After Spread Particles").gameObject.AddComponent<ParticleSystemRenderer>();
        clone.blackAfterSpreadParticle = new Material("Black After Spread Particle");
        clone.redAfterSpreadParticle = new Material("Red After Spread Particle");
        clone.bulletBomb = BulletBomb;
        clone.dropRate = 30f;
        clone.score = 150f;
        return go;
    });

    /// <summary>Bobs for its countdown, then bursts into a ring of bullets. Its one-off animation
    /// (whose end calls DestroyBulletBomb in the game) takes it away once it has fired.</summary>
    public static GameObject BulletBomb => EngineHost.Prefab("BulletBomb", () =>
    {
        GameObject go = Object("BulletBomb");
        Circle(go, 0.08f);
        var bomb = Enemy<BulletBomb>(go, DevilRed);
        ParticleChild(go);
        GameObject shot = Object("Bomb Pattern", go.transform);
        bomb.shotController = ShotCtrl(shot, 3, 0.25f, Fan(shot, UBHSpread, 16, 0.9f, 180f, 22.5f));
        bomb.redCoverExplosion = RedCoverExplosion;
        go.AddComponent<OneOffSprite>().lifetime = bomb.countdown + 1f;
        return go;
    });
}
