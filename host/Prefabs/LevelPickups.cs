// The ship's upgrades that the levels hold: FireRate, DoubleShot (floating as objects) and
// EnergyPickup.
using UnityEngine;

public static partial class Prefabs
{
    public static GameObject FireRate => EngineHost.Prefab("FireRate", () =>
    {
        GameObject go = Upgrade("FireRate");
        go.AddComponent<FireRate>().isObject = true;
        return go;
    });

    public static GameObject DoubleShot => EngineHost.Prefab("DoubleShot", () =>
    {
        GameObject go = Upgrade("DoubleShot");
        go.AddComponent<DoubleShot>().isObject = true;
        return go;
    });

    public static GameObject EnergyPickup => EngineHost.Prefab("EnergyPickup", () =>
    {
        GameObject go = Upgrade("EnergyPickup");
        Sound(go, "Energy", 0.5f);
        go.AddComponent<EnergyPickup>();
        return go;
    });

    static GameObject Upgrade(string name)
    {
        GameObject go = Object(name, layer: PickupLayer);
        Sprite(go);
        Circle(go, 0.08f, true);
        return go;
    }
}
