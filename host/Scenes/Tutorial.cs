// The "Tutorial" scene: a play scene whose Tutorial object runs the nine sections, with the level
// title, the tutorial text and the bullet curtain of the third section.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("Tutorial")]
    static void Tutorial()
    {
        PlayScene();
        Transform canvas = GameObject.Find("Canvas").transform;

        GameObject go = Make("Tutorial");
        go.AddComponent<DebrisSpawner>().debris = Prefabs.Debris;
        go.AddComponent<WaveServiceEasy>();
        go.AddComponent<WaveServiceMedium>();
        go.AddComponent<WaveServiceHard>();
        var tutorial = go.AddComponent<Tutorial>();
        tutorial.sound = Prefabs.Sound(go, "Tutorial blip", 0.3f);
        tutorial.planets = Prefabs.Planets;
        tutorial.joystick = Prefabs.Joystick;
        tutorial.warpDashTutorial = Prefabs.WarpDashTutorial;
        tutorial.greenZone1 = Prefabs.GreenZone;
        tutorial.shotController1 = Prefabs.TutorialShotController(0f, 1.2f);
        tutorial.lOne = Prefabs.LOne;
        tutorial.leftTrigger = Prefabs.LeftTrigger;
        tutorial.circleButtonUI = Prefabs.CircleButtonUI;
        tutorial.squareButtonUI = Prefabs.SquareButtonUI;
        tutorial.bloop = Prefabs.Pod;
        tutorial.smallEnergyPickup = Prefabs.SmallEnergyPickup;
        tutorial.levelTitle = HiddenTitle("Level Title", canvas, "Tutorial");
        tutorial.tutorialText = HiddenTitle("Tutorial Text", canvas, "");
    }

    /// <summary>A TitleText that shows nothing until it fades in.</summary>
    static GameObject HiddenTitle(string name, Transform canvas, string text)
    {
        Text label = MakeText(name, canvas, text);
        label.color = new Color(1f, 1f, 1f, 0f);
        label.gameObject.AddComponent<TitleText>();
        return label.gameObject;
    }
}
