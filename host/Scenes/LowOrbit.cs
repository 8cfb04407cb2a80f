// "LowOrbit": the level script with its warp-dash and button tutorial (yellow eyes to shoot), then
// wave one and the level title; debris falls, and the ship's DoubleShot and FireRate upgrades float
// on either side.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("LowOrbit")]
    static void LowOrbit()
    {
        PlayScene();

        GameObject level = Make("LowOrbit");
        level.AddComponent<DebrisSpawner>().debris = Prefabs.Debris;
        var lowOrbit = level.AddComponent<LowOrbit>();
        lowOrbit.warpDashTutorial = Prefabs.WarpDashTutorial;
        lowOrbit.l1r1UI = Prefabs.Picture("L1R1Buttons");
        lowOrbit.circleButtonUI = Prefabs.CircleButtonUI;
        lowOrbit.squareButtonUI = Prefabs.SquareButtonUI;
        lowOrbit.yellowEye = Prefabs.LowOrbitEye;
        lowOrbit.cyclopsRight = Prefabs.Cyclops3;
        lowOrbit.cyclopsLeft = Prefabs.Cyclops3;

        Text title = MakeText("Level Title", GameObject.Find("Canvas").transform, "Low Orbit");
        title.color = Color.clear;
        lowOrbit.levelTitle = title.gameObject;
        title.gameObject.AddComponent<TitleText>();

        Prefabs.Place(Prefabs.DoubleShot, -1.5f, 0f);
        Prefabs.Place(Prefabs.FireRate, 1.5f, 0f);
    }
}
