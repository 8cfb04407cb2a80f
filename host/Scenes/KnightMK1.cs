// "KnightMK1": the knight's scene, named after its script: a play scene with the knight, its
// turrets and its summons (the same prefab that endless mode's random encounters bring).
public static partial class Scenes
{
    [Scene("KnightMK1")]
    static void KnightMK1()
    {
        PlayScene();
        Prefabs.Place(Prefabs.KnightMK1);
    }
}
