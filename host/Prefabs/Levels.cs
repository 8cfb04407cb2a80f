// What the level scripts' scenes hold besides their enemies: the tutorial's button pictures, the
// drifting tiny suns and the gibs of the squid heart's explosions.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>A picture shown on screen (a tutorial's button prompt).</summary>
    public static GameObject TinySun => EngineHost.Prefab("TinySun", () =>
    {
        GameObject go = Object("TinySun", layer: BackgroundLayer);
        Sprite(go);
        Body(go);
        go.AddComponent<TinySun>().force = 15f;
        return go;
    });

    /// <summary>A piece thrown up by an explosion, falling back.</summary>
    public static GameObject Gib => EngineHost.Prefab("Gib", () =>
    {
        GameObject go = Object("Gib", layer: BackgroundLayer);
        Sprite(go);
        Body(go).gravityScale = 0.3f;
        var gib = go.AddComponent<Gib>();
        gib.sprites = new[] { UnityEngine.Sprite.Blank("Gib 1"), UnityEngine.Sprite.Blank("Gib 2") };
        gib.color = Pink;
        gib.randomRotation = true;
        gib.randomForce = true;
        gib.minForce = 50f;
        gib.maxForce = 100f;
        return go;
    });
}
