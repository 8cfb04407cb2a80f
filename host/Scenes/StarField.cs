// "StarField": the level script spawning its suns (SunParent with a Sun firing SolarFlare beams),
// cyclopes, caterpillars, a drill and a drill formation at their times; tiny suns drift by and an
// EnergyPickup waits for the ship.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    [Scene("StarField")]
    static void StarField()
    {
        PlayScene();

        var field = Make("StarField").AddComponent<StarField>();
        field.smallSun = Prefabs.SmallSun;
        field.bigSun = Prefabs.BigSun;
        field.starSpawnTimes = new List<float> { 0.5f, 6f, 12f };
        field.startsToSpawn = new List<string> { "small", "big", "small" };
        field.cyclops1 = Prefabs.Cyclops1;
        field.cyclops2 = Prefabs.Cyclops2;
        field.caterpillerLeft = Prefabs.CaterpillarLeft;
        field.caterpillerRight = Prefabs.CaterpillarRight;
        field.cydrill = Prefabs.Cydrill;
        field.cydrills = Prefabs.Cydrills;
        field.enemySpawnTimes = new List<float> { 1f, 1f, 4f, 5f, 7f, 9f };
        field.enemiesToSpawn = new List<string> { "cyclops1", "cyclops2", "caterpillerLeft", "caterpillerRight", "cydrill", "cydrills" };
        field.enemySpawnLocations = new List<Vector2>
        {
            new Vector2(-1f, 0.9f), new Vector2(1f, 0.6f), new Vector2(-2.6f, 0.6f), new Vector2(2.6f, 0.3f),
            new Vector2(-0.6f, 1.5f), new Vector2(0f, 1.5f),
        };

        Prefabs.Place(Prefabs.TinySun, -1.6f, 1.5f);
        Prefabs.Place(Prefabs.TinySun, 0.7f, 1.9f);
        Prefabs.Place(Prefabs.TinySun, 1.8f, 2.4f);
        Prefabs.Place(Prefabs.EnergyPickup, 0f, -0.2f);
    }
}
