// The tutorial's prefabs: the button and stick pictures it shows, the goal zone, and the bullets of
// its shot controller.
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject Joystick => Picture("Joystick");
    public static GameObject WarpDashTutorial => Picture("WarpDashTutorial");
    public static GameObject LOne => Picture("L1");
    public static GameObject LeftTrigger => Picture("LeftTrigger");
    public static GameObject CircleButtonUI => Picture("CircleButton");
    public static GameObject SquareButtonUI => Picture("SquareButton");

    public static GameObject Picture(string name) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name);
        Sprite(go);
        return go;
    });

    /// <summary>The goal of the tutorial's third section: a trigger that only the ship meets.</summary>
    public static GameObject GreenZone => EngineHost.Prefab("GreenZone", () =>
    {
        GameObject go = Object("GreenZone", layer: PickupLayer);
        Sprite(go);
        Box(go, 0.5f, 0.25f, true);
        go.AddComponent<Zones>();
        return go;
    });

    /// <summary>The tutorial's bullet curtain: a random fan down the screen from above.</summary>
    public static UbhShotCtrl TutorialShotController(float x, float y)
    {
        GameObject go = Object("ShotController1", x: x, y: y);
        UbhShotCtrl controller = ShotCtrl(go, 1, 0.5f, Scatter(Object("RandomShot", go.transform), UBHSpread, 3, 1f, 180f, 100f));
        controller.m_loop = true;
        return controller;
    }
}
