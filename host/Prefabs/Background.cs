// The scrolling background: star layers (Lightspeed) in ScrollingBackground prefabs, falling debris
// (FallingObject) and planets (Planet), and the scene's BackgroundManager with its spawners.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Each read builds a new array of the three planet prefabs, always in this order.
    /// </summary>
    public static GameObject[] Planets => new[] { PlanetPrefab("Red Planet"), PlanetPrefab("Ringed Planet"), PlanetPrefab("Moon") };

    static GameObject PlanetPrefab(string name) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name, layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<Planet>();
        return go;
    });

    public static GameObject[] Debris => new[] { DebrisPrefab("Rock"), DebrisPrefab("Scrap") };

    static GameObject DebrisPrefab(string name) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name, layer: BackgroundLayer);
        Sprite(go);
        Body(go);
        var falling = go.AddComponent<FallingObject>();
        // Debris falls with a speed of 10 up to a maximum of 20 and is removed once it leaves.
        falling.speed = 10f;
        falling.maxSpeed = 20f;
        falling.randomRotation = true;
        falling.randomizeScale = true;
        falling.destroyOnExit = true;
        return go;
    });

    static GameObject ScrollingBackgroundPrefab(string name, int layers) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name, layer: BackgroundLayer);
        var background = go.AddComponent<ScrollingBackground>();
        Sprite[] stars = { UnityEngine.Sprite.Blank("Stars 1"), UnityEngine.Sprite.Blank("Stars 2") };
        // The loop makes `layers` fast star layers, then `layers` slow ones; all of them share the
        // one `stars` array.
        for (int i = 0; i < layers * 2; i++)
        {
            // The `i % layers` term restarts the numbering and height for the slow set: with
            // layers 3, i 0 to 2 gives Fast Stars 1 to 3 at y 0, 3 and 6, and i 3 to 5 gives Slow
            // Stars 1 to 3 at the same heights.
            GameObject layer = Object((i < layers ? "Fast" : "Slow") + " Stars " + (i % layers + 1), go.transform, 0f, i % layers * 3f, layer: BackgroundLayer);
            Sprite(layer);
            Body(layer);
            var lightspeed = layer.AddComponent<Lightspeed>();
            lightspeed.sprites = stars;
            (i < layers ? background.fastBackgrounds : background.slowBackgrounds).Add(lightspeed);
        }
        return go;
    });

    /// <summary>The scene's background: a random scrolling background with debris and planets.</summary>
    public static GameObject BackgroundManager()
    {
        GameObject go = Object("BackgroundManager", layer: BackgroundLayer);
        go.AddComponent<DebrisSpawner>().debris = Debris;
        go.AddComponent<PlanetSpawner>().planets = Planets;
        // Deep Space has 3 layers of each speed (6 Lightspeed children) and Nebula has 2 (4
        // children).
        go.AddComponent<BackgroundManager>().scrollingBackgrounds = new List<GameObject>
        {
            ScrollingBackgroundPrefab("Deep Space", 3),
            ScrollingBackgroundPrefab("Nebula", 2),
        };
        return go;
    }
}
