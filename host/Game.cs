// The start program's entry to a run, shared with the tests: resets the engine stand-in, registers
// the scene builders, and loads the first scene as Unity would at start.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Starts a run at <paramref name="scene"/>; <paramref name="demo"/> starts it as a demo
    /// build does.</summary>
    public static void Start(string scene, int? seed = null, bool demo = false)
    {
        EngineHost.Reset();
        if (seed.HasValue) Random.InitState(seed.Value);
        if (demo) ApplicationSettings.SetDemoBuild();
        Prefabs.ConfigureLayers();
        Scenes.RegisterAll();
        EngineHost.LoadScene(scene);
    }

    /// <summary>The live objects with their positions, children indented under their parents, with
    /// what texts say and how full gauges are, and the window's size and mode.</summary>
    public static string Screen()
    {
        var text = new StringBuilder("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] Objects in " + EngineHost.ActiveScene
            + " (" + UnityEngine.Screen.width + " x " + UnityEngine.Screen.height + (UnityEngine.Screen.fullScreen ? ", fullscreen" : ", windowed") + "):");
        foreach (GameObject go in EngineHost.LiveObjects().Where(g => g.transform.parent == null))
            Describe(go.transform, 1, text);
        return text.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy) return;
        Vector3 p = t.position;
        text.Append('\n').Append(' ', depth * 2).Append(t.name).Append(" (")
            .Append(p.x.ToString("0.00", CultureInfo.InvariantCulture)).Append(", ")
            .Append(p.y.ToString("0.00", CultureInfo.InvariantCulture)).Append(')');
        Text label = t.GetComponent<Text>();
        string shown = label != null && label.enabled && label.color.a > 0f ? label.text : t.GetComponent<TextMesh>()?.text;
        if (!string.IsNullOrEmpty(shown))
            text.Append(" \"").Append(shown).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null && (!image.enabled || image.color.a <= 0f))
            text.Append(" (hidden)");
        else if (image != null)
            text.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (Transform child in t) Describe(child, depth + 1, text);
    }
}
