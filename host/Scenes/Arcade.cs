// The older arcade mode's scenes: "Menu" (any key starts a run) and "Score" (the score between
// stages).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("Menu")]
    static void Menu()
    {
        Make("Menu").AddComponent<Menu>();
        Make("GameVarsObject").AddComponent<GameVarsObject>();
    }

    [Scene("Score")]
    static void Score()
    {
        GameObject score = MakeUI("Score");
        score.AddComponent<Text>();
        score.AddComponent<Score>();
    }
}
