// "SquidHeart": the heart stage; its death loads "Title".
using UnityEngine;

public static partial class Scenes
{
    [Scene("SquidHeart")]
    static void SquidHeart()
    {
        PlayScene();

        GameObject heart = Prefabs.EnemyObject("SquidHeart", Prefabs.Pink, null, 0f, 1.6f);
        Prefabs.Circle(heart, 0.25f);
        Prefabs.Sound(heart, "Heart shot", 0.2f);
        // The heartbeat is the only one of the three sounds set to play on awake, so it starts
        // with the scene.
        Prefabs.Sound(heart, "Heartbeat", 1f, true).playOnAwake = true;
        Prefabs.Sound(heart, "Heart death", 2f);
        var squidHeart = heart.AddComponent<SquidHeart>();
        squidHeart.pinkSpread = Prefabs.PinkSpread;
        // The heart's explosions array holds a half-second one-off explosion followed by Gib.
        squidHeart.explosions = new[] { Prefabs.OneOff("Explosion 1", 0.5f), Prefabs.Gib };
    }
}
