// Helpers for building prefabs and scene objects in code: the project's layers and their collision
// matrix (as the project settings hold them), blank placeholder art, blank sounds, and bodies.
using UnityEngine;

public static partial class Prefabs
{
    public const int PlayerLayer = 8;
    public const int PlayerBulletLayer = 9;
    public const int EnemyLayer = 10;
    public const int EnemyBulletLayer = 11;
    public const int PickupLayer = 12;
    public const int BackgroundLayer = 13;
    // Enemies that heal (Nibiru and its shields), apart from the others so that a HealingWard's
    // mask finds only them.
    public const int ShieldLayer = 14;

    /// <summary>Which layers never touch (the project's physics settings).</summary>
    public static void ConfigureLayers()
    {
        for (int layer = 0; layer < 32; layer++)
            Physics2D.IgnoreLayerCollision(BackgroundLayer, layer);
        foreach (int layer in new[] { PlayerLayer, PlayerBulletLayer, EnemyBulletLayer, PickupLayer })
            Physics2D.IgnoreLayerCollision(PlayerBulletLayer, layer);
        foreach (int layer in new[] { EnemyLayer, ShieldLayer, EnemyBulletLayer, PickupLayer })
            Physics2D.IgnoreLayerCollision(EnemyBulletLayer, layer);
        foreach (int layer in new[] { EnemyLayer, ShieldLayer, PickupLayer })
            Physics2D.IgnoreLayerCollision(PickupLayer, layer);
        foreach (int layer in new[] { EnemyLayer, ShieldLayer })
        {
            Physics2D.IgnoreLayerCollision(EnemyLayer, layer);
            Physics2D.IgnoreLayerCollision(ShieldLayer, layer);
        }
    }

    /// <summary>An object of a prefab (or, outside a prefab build, of the scene).</summary>
    public static GameObject Object(string name, Transform parent = null, float x = 0f, float y = 0f, string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    /// <summary>A blank placeholder sprite, with the flash colour its material holds.</summary>
    public static SpriteRenderer Sprite(GameObject go, Color? flashColor = null)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = UnityEngine.Sprite.Blank(go.name);
        sr.sharedMaterial = new Material("Sprite-Flash");
        sr.sharedMaterial.SetColor("_FlashColor", flashColor ?? Color.white);
        return sr;
    }

    /// <summary>A blank sound of the given length that plays when asked.</summary>
    public static AudioSource Sound(GameObject go, string name, float length = 0.5f, bool loop = false)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Blank(name, length);
        source.playOnAwake = false;
        source.loop = loop;
        return source;
    }

    /// <summary>A body without gravity, kinematic or not.</summary>
    public static Rigidbody2D Body(GameObject go, bool kinematic = false)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.isKinematic = kinematic;
        return rb;
    }

    public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false)
    {
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>An enemy bullet: its script on a sprite with a body and a round collider, on the
    /// enemy-bullet layer.</summary>
    public static T Bullet<T>(GameObject go, float radius, bool trigger = false) where T : Component
    {
        go.layer = EnemyBulletLayer;
        Sprite(go);
        Body(go);
        Circle(go, radius, trigger);
        return go.AddComponent<T>();
    }

    /// <summary>A shot controller that runs once per StartShotRoutine: the volleys, each firing
    /// the given shots together, with the time between volleys.</summary>
    public static UbhShotCtrl ShotCtrl(GameObject go, int volleys, float between, params UbhBaseShot[] shots)
    {
        var ctrl = go.AddComponent<UbhShotCtrl>();
        ctrl.m_loop = false;
        for (int v = 0; v < volleys; v++)
            for (int i = 0; i < shots.Length; i++)
                ctrl.m_shotList.Add(new UbhShotInfo { m_shotObj = shots[i], m_afterDelay = i == shots.Length - 1 ? between : 0f });
        return ctrl;
    }

    /// <summary>An n-way fan around a centre angle (degrees from up, 180 = down); with a wave
    /// speed its bullets weave.</summary>
    public static UbhSinWaveBulletNwayShot Fan(GameObject go, GameObject bullet, int count, float speed, float centerAngle, float betweenAngle, float waveSpeed = 0f)
    {
        var fan = Shot<UbhSinWaveBulletNwayShot>(go, bullet, count, speed);
        fan.m_centerAngle = centerAngle;
        fan.m_betweenAngle = betweenAngle;
        fan.m_waveSpeed = waveSpeed;
        return fan;
    }

    /// <summary>Bullets at random angles within a range around a centre angle.</summary>
    public static UbhRandomShot Scatter(GameObject go, GameObject bullet, int count, float speed, float centerAngle, float range)
    {
        var scatter = Shot<UbhRandomShot>(go, bullet, count, speed);
        scatter.m_randomCenterAngle = centerAngle;
        scatter.m_randomRangeSize = range;
        return scatter;
    }

    static T Shot<T>(GameObject go, GameObject bullet, int count, float speed) where T : UbhBaseShot
    {
        var shot = go.AddComponent<T>();
        shot.m_bulletPrefab = bullet;
        shot.m_bulletNum = count;
        shot.m_bulletSpeed = speed;
        return shot;
    }

    /// <summary>A shot controller on a child of <paramref name="parent"/> that runs its shots once,
    /// or over and over.</summary>
    public static UbhShotCtrl ShotCtrl(string name, Transform parent, bool loop = false)
    {
        var controller = Object(name, parent).AddComponent<UbhShotCtrl>();
        controller.m_loop = loop;
        return controller;
    }

    /// <summary>Adds a shot of <paramref name="count"/> bullets to a controller, on a child of its
    /// own, fired <paramref name="volleys"/> times in a row with <paramref name="afterDelay"/> after
    /// each.</summary>
    public static T AddShot<T>(UbhShotCtrl controller, GameObject bullet, int count, float speed, float afterDelay, int volleys = 1) where T : UbhBaseShot
    {
        var shot = Shot<T>(Object(typeof(T).Name, controller.transform), bullet, count, speed);
        for (int i = 0; i < volleys; i++)
            controller.m_shotList.Add(new UbhShotInfo { m_shotObj = shot, m_afterDelay = afterDelay });
        return shot;
    }

    /// <summary>A sprite that plays once and goes (explosions, trails).</summary>
    public static GameObject OneOff(string name, float lifetime) => EngineHost.Prefab(name, () =>
    {
        GameObject go = Object(name, layer: BackgroundLayer);
        Sprite(go);
        go.AddComponent<OneOffSprite>().lifetime = lifetime;
        return go;
    });

    /// <summary>Places a prefab in the scene being built, under the prefab's own name, as a scene
    /// file holds it.</summary>
    public static GameObject Place(GameObject prefab, float x = 0f, float y = 0f, Transform parent = null)
    {
        GameObject placed = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
        placed.name = prefab.name;
        if (parent != null) placed.transform.SetParent(parent, true);
        return placed;
    }

    /// <summary>The scene's main camera, with its screen shake.</summary>
    public static GameObject MainCamera()
    {
        GameObject camera = Object("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 1.3f;
        camera.AddComponent<ScreenShake>();
        return camera;
    }
}
