// Endless mode's wave prefabs, by difficulty: each a parent holding one layer of enemies.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    static GameObject Wave(string name, params (GameObject enemy, float x, float y)[] enemies) => EngineHost.Prefab(name, () =>
    {
        GameObject wave = Object(name);
        foreach (var (enemy, x, y) in enemies)
            Place(enemy, x, y, wave.transform);
        return wave;
    });

    public static List<GameObject> EasyWaves => new List<GameObject>
    {
        Wave("Bat Pair", (Bat, -0.6f, 0.6f), (Bat, 0.6f, 0.6f)),
    };

    public static List<GameObject> MediumWaves => new List<GameObject>
    {
        Wave("Bat Row", (Bat, -1f, 0.7f), (Bat, 0f, 0.8f), (Bat, 1f, 0.7f)),
    };

    public static List<GameObject> HardWaves => new List<GameObject>
    {
        Wave("Bat Swarm", (Bat, -1.2f, 0.5f), (Bat, -0.6f, 0.8f), (Bat, 0f, 0.6f), (Bat, 0.6f, 0.8f), (Bat, 1.2f, 0.5f)),
    };
}
