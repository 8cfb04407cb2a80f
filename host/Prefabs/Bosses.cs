// The bosses that BossManager brings, one field each (each boss's prefab family has its own file).
using UnityEngine;

public static partial class Prefabs
{
    public static void Bosses(BossManager manager)
    {
        manager.buddy = BullFrog;
        manager.ogre = Ogre;
        manager.vaktern = Vaktern;
        manager.calamaro = SquidBoss;
        manager.gojin = LaughingDevil;
        manager.fel = Fel;
        manager.deathComet = DeathCometBoss;
        manager.theHive = TheHiveBoss;
    }
}
