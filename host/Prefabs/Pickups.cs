// The pickups: the small energy pixel (a parent holding the GenericPickup, whose own child carries
// the coloured sprite) with its trail, and the floating pickups that level scenes place: energy,
// fire rate and double shot.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Enemy&lt;T&gt; gives every enemy this prefab as its drop. The object returned is the parent,
    /// but the GenericPickup, body, collider and sound all sit on its Pixel child, so code that
    /// wants the pickup component must look below the root.
    /// </summary>
    public static GameObject SmallEnergyPickup => EngineHost.Prefab("SmallEnergyPickup", () =>
    {
        GameObject parent = Object("SmallEnergyPickup", layer: PickupLayer);
        GameObject pixel = Object("Pixel", parent.transform, layer: PickupLayer);
        Sprite(pixel);
        Body(pixel, true);
        Box(pixel, 0.06f, 0.06f, true);
        pixel.AddComponent<Animator>();
        Sound(pixel, "Pick up", 0.3f);
        // The glow is a child of the pixel, not of the parent, so it travels with the pixel
        // wherever the pixel moves.
        Sprite(Object("Glow", pixel.transform, layer: PickupLayer));
        var pickup = pixel.AddComponent<GenericPickup>();
        pickup.autoMoveTowardsPlayer = true;
        pickup.floatSpeed = 1.5f;
        pickup.willDespawn = true;
        pickup.despawnTime = 8f;
        pickup.trail = OneOff("PixelTrail", 0.3f);
        pickup.grey = new Color(0.7f, 0.7f, 0.7f);
        pickup.red = new Color(1f, 0.2f, 0.2f);
        pickup.green = new Color(0.2f, 1f, 0.3f);
        return parent;
    });

    public static GameObject EnergyPickup => EngineHost.Prefab("EnergyPickup", () =>
    {
        GameObject go = FloatingPickup("EnergyPickup");
        Sound(go, "Energy up", 0.6f);
        go.AddComponent<EnergyPickup>();
        return go;
    });

    public static GameObject FireRate => EngineHost.Prefab("FireRate", () =>
    {
        GameObject go = FloatingPickup("FireRate");
        go.AddComponent<FireRate>().isObject = true;
        return go;
    });

    public static GameObject DoubleShot => EngineHost.Prefab("DoubleShot", () =>
    {
        GameObject go = FloatingPickup("DoubleShot");
        go.AddComponent<DoubleShot>().isObject = true;
        return go;
    });

    /// <summary>
    /// Shared base of the three floating pickups: a sprite and a circle collider of radius 0.08 on
    /// the pickup layer. Each caller then adds its own component, and EnergyPickup also adds its
    /// sound.
    /// </summary>
    static GameObject FloatingPickup(string name)
    {
        GameObject go = Object(name, layer: PickupLayer);
        Sprite(go);
        Circle(go, 0.08f, true);
        return go;
    }
}
