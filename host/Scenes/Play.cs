// What every play scene holds: the camera, the ship with its score, level-ups and pause, the HUD
// (score, lives, energy gauges, boss health bar), explosions and the scrolling background.
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Builds the play scene's shared objects and returns the placed ship; the older arcade
    /// mode keeps its score in GameVarsObject instead of a PlayerScore.</summary>
    public static Player PlayScene(bool playerScore = true)
    {
        GameObject camera = Prefabs.MainCamera();
        camera.AddComponent<RippleEffect>().enabled = false;
        camera.AddComponent<PostProcessVolume>().profile = new PostProcessProfile("Default");

        Player player = Prefabs.Place(Prefabs.Ship, 0f, -1.031f).GetComponent<Player>();

        GameObject canvas = MakeUI("Canvas");
        if (playerScore)
        {
            GameObject score = MakeUI("Score", canvas.transform);
            score.AddComponent<PlayerScore>().scoreText = score.AddComponent<Text>();
        }
        Prefabs.ShipGauges(player, canvas.transform);

        GameObject healthBar = MakeUI("BossHealthBar", canvas.transform);
        var bossHealthBar = healthBar.AddComponent<BossHealthBar>();
        bossHealthBar.bar = MakeUI("Bar", healthBar.transform).AddComponent<Image>();
        bossHealthBar.frame = MakeUI("Frame", healthBar.transform).AddComponent<Image>();

        GameObject pause = Make("PauseManager");
        pause.AddComponent<PauseManager>().pauseMenu = MakeText("Paused", canvas.transform, "PAUSED").gameObject;
        Make("PlayerLevelManager").AddComponent<PlayerLevelManager>();

        Prefabs.ExplosionManager();
        Prefabs.BackgroundManager();
        return player;
    }
}
