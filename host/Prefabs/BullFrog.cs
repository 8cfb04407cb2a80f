// The BullFrog ("buddy" in BossManager): the manager that brings phase 1 and then phase 2, each
// phase a pair of eyes (BullFrogEye with its black overlay and its Iris's aiming shot) whose damage
// drains the phase's pool, and phase 2's frown that spits a fan.
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject BullFrog => EngineHost.Prefab("BullFrog", () =>
    {
        GameObject go = Object("BullFrog");
        var manager = go.AddComponent<BullFrogManager>();
        // Phase 2's pool (270) is more than two eyes of 100 can give, so its eyes are tougher.
        manager.bullfrogPhase1 = BullFrogPhase(1, 100f);
        manager.bullfrogPhase2 = BullFrogPhase(2, 135f);
        return go;
    });

    static GameObject BullFrogPhase(int number, float eyeHealth) => EngineHost.Prefab("BullFrog Phase " + number, () =>
    {
        GameObject go = Object("BullFrog Phase " + number);
        Sprite(go);
        Boss phase = number == 1 ? go.AddComponent<BullFrogPhase1>() : go.AddComponent<BullFrogPhase2>();
        phase.bossName = "Buddy";
        BullFrogEye(go, "Left Eye", -0.5f, 0f, eyeHealth);
        BullFrogEye(go, "Right Eye", 0.5f, 6f, eyeHealth);
        if (phase is BullFrogPhase2 phase2)
        {
            GameObject frown = Object("Frown", go.transform, 0f, 0.35f);
            Sprite(frown);
            frown.AddComponent<Animator>();
            phase2.frown = frown.AddComponent<BullFrogFrown>();
            // Nothing starts the frown's shot, so it starts itself and loops until the frown fades.
            phase2.frown.shotController = ShotCtrl(frown, 1, 2.5f, Fan(frown, UBHSpread, 5, 1f, 180f, 20f, 2f));
            phase2.frown.shotController.m_loop = true;
            phase2.frown.shotController.m_startOnAwake = true;
            phase2.frown.shotController.m_startOnAwakeDelay = 3f;
        }
        return go;
    });

    static void BullFrogEye(GameObject phase, string name, float x, float shotDelay, float health)
    {
        GameObject go = Object(name, phase.transform, x, 0.75f);
        Circle(go, 0.15f);
        var eye = Enemy<BullFrogEye>(go, new Color(0.45f, 0.9f, 0.3f));
        eye.health = health;
        eye.shotDelay = shotDelay;
        eye.dropRate = 60f;
        eye.parent = phase;
        eye.explosions = Explosions;
        eye.slimeParticles = new[] { OneOff("Slime Drip", 0.6f) };
        eye.slimeParticlePoints = new[] { Object("Slime Point", go.transform, 0f, -0.15f).transform };
        GameObject black = Object("Eye Black", go.transform);
        Sprite(black);
        eye.bullFrogRightEyeBlack = black.AddComponent<BullFrogEyeBlack>();
        GameObject iris = Object("Iris", go.transform);
        Sprite(iris);
        iris.AddComponent<Animator>();
        eye.iris = iris.AddComponent<Iris>();
        eye.iris.originTransform = go.transform;
        eye.iris.reach = 0.05f;
        eye.iris.irisRandomAimingShot = ShotCtrl(iris, 8, 0.25f, Scatter(iris, UBHSpread, 3, 1.2f, 180f, 100f));
    }
}
