// The Ogre ("ogre" in BossManager): the boss with its three yell patterns, and the two OgreHands it
// spawns, each with its squeeze, gun and palm patterns.
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject Ogre => EngineHost.Prefab("Ogre", () =>
    {
        GameObject go = Object("Ogre");
        Circle(go, 0.3f);
        var ogre = Enemy<Ogre>(go, new Color(1f, 0.55f, 0.2f));
        ogre.bossName = "Ogre";
        ogre.dropRate = 100f;
        ogre.score = 1500f;
        ogre.xScale = 0.6f;
        ogre.yScale = 0.15f;
        // Sources 0 to 3 are the yells and 5 the death roar; the code never plays 4.
        foreach (string sound in new[] { "Yell 1", "Yell 2", "Yell 3", "Yell 4", "Grunt", "Ogre Death" })
            Sound(go, sound, 1.2f);
        ogre.explosions = Explosions;
        ogre.ogreHandLeft = OgreHand(true);
        ogre.ogreHandRight = OgreHand(false);

        GameObject fan = Object("Yell Fan", go.transform, 0f, -0.2f);
        ogre.shotControllerOne = ShotCtrl(fan, 6, 0.8f, Fan(fan, UBHSpread, 9, 1.1f, 180f, 14f, 3f));
        GameObject rain = Object("Yell Rain", go.transform, 0f, -0.2f);
        ogre.shotControllerTwo = ShotCtrl(rain, 12, 0.5f, Scatter(rain, UBHSpread, 4, 1f, 180f, 160f));
        GameObject ring = Object("Yell Ring", go.transform, 0f, -0.2f);
        ogre.shotControllerThree = ShotCtrl(ring, 4, 1.2f, Fan(ring, UBHSpread, 18, 0.9f, 180f, 20f));
        return go;
    });

    /// <summary>A hand: the left one sweeps and palms on the left and fires its gun leftward from
    /// the right edge; the right one mirrors it.</summary>
    static GameObject OgreHand(bool left) => EngineHost.Prefab(left ? "Ogre Hand Left" : "Ogre Hand Right", () =>
    {
        GameObject go = Object(left ? "Ogre Hand Left" : "Ogre Hand Right");
        Circle(go, 0.15f);
        var hand = Enemy<OgreHand>(go, new Color(1f, 0.55f, 0.2f));
        hand.isLeftHand = left;
        hand.dropRate = 60f;
        hand.score = 300f;
        hand.explosions = Explosions;
        hand.shotControllerOne = ShotCtrl(go, 10, 1f, Scatter(go, UBHSpread, 3, 1f, 180f, 40f));
        hand.shotControllerTwo = ShotCtrl(go, 1, 0.2f, Fan(go, UBHSpread, 3, 1.6f, left ? 90f : 270f, 8f));
        hand.shotControllerThree = ShotCtrl(go, 5, 0.6f, Fan(go, UBHSpread, 12, 0.8f, 180f, 30f, 2f));
        return go;
    });
}
