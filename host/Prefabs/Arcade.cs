// The older arcade mode's prefabs: the space bugs, the donut, and what Nibiru spawns (its shields of
// Blocks for levels 1 to 3, the Healer with its HealingWard).
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject SpaceBug => SpaceBugPrefab("SpaceBug", 60f);

    public static GameObject SlowSpaceBug => SpaceBugPrefab("SlowSpaceBug", 30f);

    static GameObject SpaceBugPrefab(string name, float thrust) => EngineHost.Prefab(name, () =>
    {
        GameObject go = EnemyObject(name, Color.green);
        Body(go);
        Box(go, 0.12f, 0.12f);
        go.AddComponent<SpaceBug>().thrust = thrust;
        return go;
    });

    /// <summary>The donut grows in from nothing.</summary>
    public static GameObject Donut => EngineHost.Prefab("Donut", () =>
    {
        GameObject go = EnemyObject("Donut", Pink);
        go.transform.localScale = Vector3.zero;
        Body(go);
        Circle(go, 0.2f);
        go.AddComponent<Donut>().spread = Spread;
        return go;
    });

    /// <summary>Nibiru's shield for a level: a row of 1 + 2 * level Blocks, placed below the boss by
    /// the prefab's own position.</summary>
    public static GameObject Shield(int level) => EngineHost.Prefab("Shield" + level, () =>
    {
        GameObject shield = Object("Shield" + level, null, 0f, -0.25f, layer: ShieldLayer);
        for (int i = -level; i <= level; i++)
        {
            GameObject block = Object("Block", shield.transform, i * 0.11f, 0f, "Shield", ShieldLayer);
            Sprite(block);
            Box(block, 0.1f, 0.05f);
            block.AddComponent<Block>();
        }
        return shield;
    });

    public static GameObject Healer => EngineHost.Prefab("Healer", () =>
    {
        GameObject go = EnemyObject("Healer", Color.green);
        Circle(go, 0.08f);
        var healer = go.AddComponent<Healer>();
        healer.speed = 1f;
        healer.ward = HealingWard;
        return go;
    });

    /// <summary>The ward heals what is on the shield layer: Nibiru and its Blocks.</summary>
    public static GameObject HealingWard => EngineHost.Prefab("HealingWard", () =>
    {
        GameObject go = EnemyObject("HealingWard", Color.green);
        Circle(go, 0.06f);
        go.AddComponent<HealingWard>().mask = 1 << ShieldLayer;
        return go;
    });
}
