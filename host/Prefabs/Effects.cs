// Explosions (OneOffSprite prefabs) and the scene's ExplosionManager.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>The big explosions (also the ones bosses scatter over themselves as they die).</summary>
    public static GameObject[] Explosions => new[]
    {
        OneOff("Explosion 1", 0.5f), OneOff("Explosion 2", 0.5f), OneOff("Explosion 3", 0.6f),
    };

    public static GameObject ExplosionManager()
    {
        GameObject go = Object("ExplosionManager");
        var manager = go.AddComponent<ExplosionManager>();
        manager.explosions = Explosions.Select(e => e.GetComponent<OneOffSprite>()).ToList();
        manager.smallExplosions = new List<OneOffSprite>
        {
            OneOff("Small Explosion 1", 0.3f).GetComponent<OneOffSprite>(),
            OneOff("Small Explosion 2", 0.3f).GetComponent<OneOffSprite>(),
        };
        return go;
    }
}
