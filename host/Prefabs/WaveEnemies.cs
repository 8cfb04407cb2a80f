// The regular enemies that endless mode's waves bring, with their bullets.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>What every enemy prefab has: tag "Enemy" on the enemy layer, a sprite with its
    /// flash colour, an animator, and the pixel it drops.</summary>
    public static T Enemy<T>(GameObject go, Color flashColor) where T : Enemy
    {
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        Sprite(go, flashColor);
        go.AddComponent<Animator>();
        var enemy = go.AddComponent<T>();
        enemy.smallEnergyPickup = SmallEnergyPickup;
        return enemy;
    }

    public static GameObject Bat => EngineHost.Prefab("Bat", () =>
    {
        GameObject go = Object("Bat");
        Circle(go, 0.08f).enabled = false;
        var bat = Enemy<Bat>(go, new Color(0.6f, 0.2f, 0.8f));
        bat.dropRate = 50f;
        bat.score = 100f;
        return go;
    });

    /// <summary>A passive blob (the tutorial's "bloop").</summary>
    public static GameObject Pod => EngineHost.Prefab("Pod", () =>
    {
        GameObject go = Object("Pod");
        Circle(go, 0.12f);
        Enemy<Pod>(go, new Color(0.6f, 0.3f, 0.9f));
        return go;
    });
}
