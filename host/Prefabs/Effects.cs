// Explosions (OneOffSprite prefabs) and the scene's ExplosionManager.
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject ExplosionManager()
    {
        GameObject go = Object("ExplosionManager");
        var manager = go.AddComponent<ExplosionManager>();
        manager.explosions = new List<OneOffSprite>
        {
            OneOff("Explosion 1", 0.5f).GetComponent<OneOffSprite>(),
            OneOff("Explosion 2", 0.5f).GetComponent<OneOffSprite>(),
            OneOff("Explosion 3", 0.6f).GetComponent<OneOffSprite>(),
        };
        manager.smallExplosions = new List<OneOffSprite>
        {
            OneOff("Small Explosion 1", 0.3f).GetComponent<OneOffSprite>(),
            OneOff("Small Explosion 2", 0.3f).GetComponent<OneOffSprite>(),
        };
        return go;
    }
}
