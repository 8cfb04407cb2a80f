// The older arcade mode's scenes: "Menu" (any key starts a run), "Score" (the score between
// stages) and "Game" (the stage: SpaceBugBattles1's waves and the boss Nibiru).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("Menu")]
    static void Menu()
    {
        Make("Menu").AddComponent<Menu>();
        Make("GameVarsObject").AddComponent<GameVarsObject>();
    }

    [Scene("Score")]
    static void Score()
    {
        GameObject score = MakeUI("Score");
        score.AddComponent<Text>();
        score.AddComponent<Score>();
    }

    /// <summary>The stage. Its score and lives are GameVarsObject's: there is no PlayerScore, and the
    /// ship's one life costs a GameVarsObject life.</summary>
    [Scene("Game")]
    static void Stage()
    {
        PlayScene(false).lives = 1;

        var battles = Make("SpaceBugBattles1").AddComponent<SpaceBugBattles1>();
        battles.spaceBug1 = Prefabs.SpaceBug;
        battles.spaceBug2 = Prefabs.SlowSpaceBug;
        battles.cyclops1 = Prefabs.Cyclops1;
        battles.cyclops2 = Prefabs.Cyclops2;
        battles.squid = Prefabs.Squid;
        battles.donut = Prefabs.Donut;
        battles.spawnPoints = new[] { new Vector3(-1.2f, 0.2f, 0f), new Vector3(0f, 0.2f, 0f), new Vector3(1.2f, 0.2f, 0f) };

        GameObject healthBar = Make("Healthbar", null, 0f, 1.2f);
        healthBar.transform.localScale = new Vector3(1.5f, 0.5f, 1f);
        Prefabs.Sprite(healthBar);
        healthBar.AddComponent<Healthbar>();

        GameObject boss = Prefabs.Object("Nibiru", null, 0f, 0.85f, "Enemy", Prefabs.ShieldLayer);
        Prefabs.Sprite(boss, new Color(0.6f, 0.3f, 1f));
        Prefabs.Circle(boss, 0.25f);
        GameObject beam = Prefabs.Object("NibiruLaser", boss.transform, 0f, -1.1f, layer: Prefabs.EnemyBulletLayer);
        Prefabs.Sprite(beam);
        Prefabs.Box(beam, 0.12f, 2f, true);
        Prefabs.Sound(beam, "Nibiru laser", 1.5f);
        var nibiru = boss.AddComponent<Nibiru>();
        nibiru.nLaser = beam.AddComponent<NibiruLaser>();
        nibiru.healthBar = healthBar;
        nibiru.shield1 = Prefabs.Shield(1);
        nibiru.shield2 = Prefabs.Shield(2);
        nibiru.shield3 = Prefabs.Shield(3);
        nibiru.spaceBug1 = Prefabs.SpaceBug;
        nibiru.spaceBug2 = Prefabs.SlowSpaceBug;
        nibiru.spread = Prefabs.Spread;
        nibiru.healer = Prefabs.Healer;
    }
}
