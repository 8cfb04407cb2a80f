// The ship (the Player prefab) with its controls, its shots (Laser, the charge shot, the drone's
// DroneBeam) and its energy gauges.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    public static GameObject Laser => EngineHost.Prefab("Laser", () => Shot<Laser>("Laser", 200f, 1f, 0.03f));

    public static GameObject ChargeLaser => EngineHost.Prefab("ChargeLaser", () => Shot<Laser>("ChargeLaser", 150f, 10f, 0.08f));

    /// <summary>A shot like the ship's, carrying <typeparamref name="T"/> (the ship's Laser, or a
    /// player-style shot that an enemy throws).</summary>
    static GameObject Shot<T>(string name, float speed, float damage, float radius) where T : Laser
    {
        GameObject go = Object(name, layer: PlayerBulletLayer);
        Sprite(go);
        Body(go);
        Circle(go, radius, true);
        go.AddComponent<Animator>();
        Sound(go, name + " hit", 0.2f);
        var laser = go.AddComponent<T>();
        laser.speed = speed;
        laser.damage = damage;
        return go;
    }

    public static GameObject DroneBeam => EngineHost.Prefab("DroneBeam", () =>
    {
        GameObject go = Object("DroneBeam", layer: PlayerBulletLayer);
        Sprite(go);
        Body(go);
        Circle(go, 0.1f, true);
        go.AddComponent<Animator>();
        Sound(go, "Quick hit", 0.2f);
        Sound(go, "Beam", 0.3f);
        var beam = go.AddComponent<DroneBeam>();
        beam.speed = 500f;
        beam.deathTime = 0.3f;
        return go;
    });

    /// <summary>The ship, named and tagged "Player", with the controls on it.</summary>
    public static GameObject Ship => EngineHost.Prefab("Player", () =>
    {
        GameObject go = Object("Player", tag: "Player", layer: PlayerLayer);
        Sprite(go);
        Body(go, true);
        Circle(go, 0.03f);
        go.AddComponent<Animator>();
        go.AddComponent<CromeController>();
        GameObject drone = Object("Drone", go.transform, -0.15f, 0f, layer: PlayerLayer);
        Sprite(drone);
        var player = go.AddComponent<Player>();
        player.laser = Laser;
        player.chargeLaser = ChargeLaser;
        player.droneBeam = DroneBeam;
        player.drone = drone.transform;
        player.shotSound = Sound(go, "Shot", 0.1f);
        player.hurtSound = Sound(go, "Hurt", 0.5f);
        player.warpSound = Sound(go, "Warp", 0.3f);
        player.chargeSound = Sound(go, "Charge", 1f);
        return go;
    });

    /// <summary>The ship's gauges and lives, for a scene's canvas; hands them to the placed ship.</summary>
    public static void ShipGauges(Player player, Transform canvas)
    {
        GameObject gauges = Object("Energy Gauges", canvas);
        player.energyBar = Gauge("Energy", gauges.transform);
        player.honingEnergyBar = Gauge("Honing Energy", gauges.transform);
        player.droneEnergyBar = Gauge("Drone Energy", gauges.transform);
        player.reserveEnergyBar = Gauge("Reserve Energy", gauges.transform);
        GameObject lives = new GameObject("Lives", typeof(RectTransform));
        lives.transform.SetParent(canvas, false);
        player.livesText = lives.AddComponent<Text>();
    }

    static Image Gauge(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var image = go.AddComponent<Image>();
        image.fillAmount = 0f;
        return image;
    }
}
