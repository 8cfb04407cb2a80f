// Endless mode's wave prefabs, by difficulty: each a parent holding one layer of enemies.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Wave hands EngineHost.Prefab the wave's name and a builder; the builder makes one parent
    /// object and puts every listed enemy under it. EasyWaves, MediumWaves and HardWaves are
    /// expression-bodied properties, so each read builds a new list and calls Wave again for every
    /// entry.
    /// </summary>
    static GameObject Wave(string name, params (GameObject enemy, float x, float y)[] enemies) => EngineHost.Prefab(name, () =>
    {
        // The wave's parent, named after the wave; its children's offsets are measured from it.
        GameObject wave = Object(name);
        // Each tuple is placed under the parent's transform at its x and y, so Bat Pair puts one
        // Bat at (-0.6, 0.6) and another at (0.6, 0.6) relative to the wave.
        foreach (var (enemy, x, y) in enemies)
            Place(enemy, x, y, wave.transform);
        // An empty enemy list still returns a parent, with no children.
        return wave;
    });

    /// <summary>Enemies that only take hits, or dive past.</summary>
    public static List<GameObject> EasyWaves => new List<GameObject>
    {
        Wave("Bat Pair", (Bat, -0.6f, 0.6f), (Bat, 0.6f, 0.6f)),
        Wave("Pod Trio", (Pod, -0.8f, 0.6f), (Pod, 0f, 0.8f), (Pod, 0.8f, 0.6f)),
        Wave("Viper Dive", (Viper, -1.2f, 1.4f), (Viper, -0.4f, 1.4f), (Viper, 0.4f, 1.4f), (Viper, 1.2f, 1.4f)),
        Wave("Flounder School", (Flounder, -0.9f, 1.5f), (Flounder, 0f, 1.6f), (Flounder, 0.9f, 1.5f)),
        Wave("StarBurst Pair", (StarBurst, -0.6f, 0.7f), (StarBurst, 0.6f, 0.7f)),
    };

    /// <summary>Enemies that shoot, charge or heal.</summary>
    public static List<GameObject> MediumWaves => new List<GameObject>
    {
        Wave("Bat Row", (Bat, -1f, 0.7f), (Bat, 0f, 0.8f), (Bat, 1f, 0.7f)),
        Wave("Angry Eyes", (Eye, -1f, 0.7f), (Eye, 0f, 0.9f), (Eye, 1f, 0.7f)),
        Wave("Strider Line", (Strider, -1.2f, 1.4f), (Strider, -0.6f, 1.5f), (Strider, 0f, 1.4f), (Strider, 0.6f, 1.5f), (Strider, 1.2f, 1.4f)),
        Wave("SpaceFish Pair", (SpaceFish, -0.8f, 1.3f), (SpaceFish, 0.8f, 1.3f)),
        Wave("Lone Ghost", (Ghost, 0f, 0.6f)),
        Wave("Healer and Stringers", (UmbrellaFish, 0f, -1.5f), (Stringer, -0.35f, 0.45f), (Stringer, 0.35f, 0.45f), (Stringer, 0f, 0.55f)),
        Wave("Brain and Bats", (Brain, 0f, 0.7f), (Bat, -0.8f, 0.6f), (Bat, 0.8f, 0.6f)),
    };

    /// <summary>Enemies that fill the screen with eggs, spores, spreads or a laser.</summary>
    public static List<GameObject> HardWaves => new List<GameObject>
    {
        Wave("Bat Swarm", (Bat, -1.2f, 0.5f), (Bat, -0.6f, 0.8f), (Bat, 0f, 0.6f), (Bat, 0.6f, 0.8f), (Bat, 1.2f, 0.5f)),
        Wave("Spider Nest", (Spider, 0f, 0.7f)),
        Wave("Flayer Pair", (Flayer, -0.7f, 0.75f), (MirroredFlayer, 0.7f, 0.75f)),
        Wave("Rising SquidMed", (SquidMed, 0.6f, -1.6f)),
        Wave("Guarded Spread Laser", (SpreadLaser, 0f, 0.6f), (StarBurst, -1f, 0.8f), (StarBurst, 1f, 0.8f)),
    };
}
