// "TestZone": the ship, a DamageCalculator dummy counting the hits and damage of its shots on two
// text meshes, and a HeadShotTarget bobbing up the screen from its foot; Escape quits.
using UnityEngine;

public static partial class Scenes
{
    [Scene("TestZone")]
    static void TestZone()
    {
        PlayScene();
        Make("TestZone").AddComponent<TestZone>();

        GameObject dummy = Prefabs.EnemyObject("DamageCalculator", Color.white, null, 0f, 0.5f);
        Prefabs.Box(dummy, 0.3f, 0.3f);
        var calculator = dummy.AddComponent<DamageCalculator>();
        calculator.hitsMesh = Make("Hits", dummy.transform, -0.3f, 0.25f).AddComponent<TextMesh>();
        calculator.damageMesh = Make("Damage", dummy.transform, 0.3f, 0.25f).AddComponent<TextMesh>();

        GameObject target = Make("HeadShotTarget", null, 1.2f, -1.2f);
        Prefabs.Sprite(target);
        target.AddComponent<HeadShotTarget>();
    }
}
