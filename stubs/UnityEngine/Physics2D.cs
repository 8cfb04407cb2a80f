// Stand-in for the Unity engine's 2D physics (Rigidbody2D, colliders, Physics2D, LayerMask): not
// the real engine. Bodies move by velocity and gravity each fixed step; overlapping colliders, where
// one side has a Rigidbody2D, get OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D once
// per contact. There is no collision response: nothing bounces or pushes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        [NonSerialized] internal float? moveRotation;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>The body's angle about z, in degrees.</summary>
        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        /// <summary>A force acts over one fixed step (velocity += force / mass * step); an impulse at
        /// once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void MoveRotation(float angle) => moveRotation = angle;

        internal void Integrate(float dt)
        {
            if (moveRotation.HasValue)
            {
                rotation = moveRotation.Value;
                moveRotation = null;
            }
            if (!isKinematic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                if (drag > 0f) velocity *= 1f / (1f + drag * dt);
            }
            if (velocity.sqrMagnitude > 0f) transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal bool Active => !destroyed && enabled && gameObject.activeInHierarchy && gameObject.InScene;

        internal Vector2 Center => transform.TransformPoint(offset);

        internal float Scale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        /// <summary>The world-space box around the collider.</summary>
        internal virtual Rect Bounds => new Rect(Center, Vector2.zero);

        internal virtual bool IsCircle => false;
        internal virtual float Radius => 0f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;
        internal override float Radius => radius * Scale;

        internal override Rect Bounds
        {
            get
            {
                float r = Radius;
                Vector2 c = Center;
                return new Rect(c.x - r, c.y - r, 2 * r, 2 * r);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Rect Bounds => Physics2D.BoundsOf(transform, new[]
        {
            offset + new Vector2(-size.x, -size.y) / 2, offset + new Vector2(size.x, -size.y) / 2,
            offset + new Vector2(size.x, size.y) / 2, offset + new Vector2(-size.x, size.y) / 2,
        });
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0f, 0.5f) };

        internal override Rect Bounds => Physics2D.BoundsOf(transform, points.Select(p => p + offset).ToArray());
    }

    /// <summary>An axis-aligned box.</summary>
    internal struct Rect
    {
        public float xMin, yMin, width, height;

        public Rect(float x, float y, float w, float h) { xMin = x; yMin = y; width = w; height = h; }
        public Rect(Vector2 at, Vector2 size) : this(at.x, at.y, size.x, size.y) { }

        public float xMax => xMin + width;
        public float yMax => yMin + height;

        public bool Overlaps(Rect o) => xMin <= o.xMax && o.xMin <= xMax && yMin <= o.yMax && o.yMin <= yMax;

        public Vector2 Closest(Vector2 p) => new Vector2(Mathf.Clamp(p.x, xMin, xMax), Mathf.Clamp(p.y, yMin, yMax));
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The project's layer collision matrix, which the host sets as the project settings would.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(key);
            else ignoredLayers.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) =>
            ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        internal static void Reset()
        {
            contacts.Clear();
        }

        internal static Rect BoundsOf(Transform t, Vector2[] localPoints)
        {
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (Vector2 p in localPoints)
            {
                Vector3 w = t.TransformPoint(p);
                xMin = Math.Min(xMin, w.x); yMin = Math.Min(yMin, w.y);
                xMax = Math.Max(xMax, w.x); yMax = Math.Max(yMax, w.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Rect ra = a.Bounds, rb = b.Bounds;
            if (!ra.Overlaps(rb)) return false;
            if (a.IsCircle && b.IsCircle)
            {
                float r = a.Radius + b.Radius;
                return (a.Center - b.Center).sqrMagnitude <= r * r;
            }
            if (a.IsCircle) return (rb.Closest(a.Center) - a.Center).sqrMagnitude <= a.Radius * a.Radius;
            if (b.IsCircle) return (ra.Closest(b.Center) - b.Center).sqrMagnitude <= b.Radius * b.Radius;
            // Two shapes that are not both circles count as touching whenever their world-space
            // boxes overlap, and a circle is tested against the other shape's box. So rotated
            // boxes and polygons touch sooner than in Unity, which tests their real outlines.
            return true;
        }

        static IEnumerable<Collider2D> AllColliders() =>
            EngineHost.SceneObjects().SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.Active);

        /// <summary>One fixed step: bodies move, then new contacts send their Enter messages.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in EngineHost.SceneObjects().SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
                if (!body.destroyed && body.gameObject.activeInHierarchy) body.Integrate(dt);

            var colliders = AllColliders().Select(c => (collider: c, bounds: c.Bounds, body: c.attachedRigidbody)).OrderBy(c => c.bounds.xMin).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                var a = colliders[i];
                for (int j = i + 1; j < colliders.Count && colliders[j].bounds.xMin <= a.bounds.xMax; j++)
                {
                    var b = colliders[j];
                    // A pair needs only one Rigidbody2D of any kind, so a kinematic body gets
                    // collision messages against static colliders and other kinematic bodies. In
                    // Unity, by default, those pairs only report trigger contacts.
                    if (a.body == null && b.body == null) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer)) continue;
                    if (!Overlap(a.collider, b.collider)) continue;
                    var key = a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider);
                    now.Add(key);
                    if (!contacts.Contains(key)) entered.Add(key);
                }
            }
            // The contact set only keeps Enter from repeating while a pair stays in touch. Unlike
            // Unity, this code never sends OnTriggerStay2D, OnTriggerExit2D, OnCollisionStay2D or
            // OnCollisionExit2D.
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                if (!a.Active || !b.Active) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
                }
            }
        }

        static void Send(Collider2D to, string message, object argument)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            EngineHost.Broadcast(to.gameObject, message, argument);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) EngineHost.Broadcast(body.gameObject, message, argument);
        }

        /// <summary>
        /// A mask of -1 takes every layer, Ignore Raycast included, unlike Unity's default raycast
        /// mask, which leaves that layer out.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, -1);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, -1);

        /// <summary>The nearest collider on the layers of the mask that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // A non-circle collider is hit on its world-space box, so a ray can strike the
                // empty corners of a rotated box or a polygon where Unity would miss.
                float t = c.IsCircle ? RayCircle(origin, d, c.Center, c.Radius) : RayBox(origin, d, c.Bounds);
                if (t >= 0f && t <= distance && t < best.distance)
                    best = new RaycastHit2D { collider = c, distance = t, point = origin + d * t };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static float RayCircle(Vector2 o, Vector2 d, Vector2 center, float r)
        {
            Vector2 m = o - center;
            float b = Vector2.Dot(m, d), c = m.sqrMagnitude - r * r;
            if (c <= 0f) return 0f;
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }

        static float RayBox(Vector2 o, Vector2 d, Rect box)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float origin = axis == 0 ? o.x : o.y, dir = axis == 0 ? d.x : d.y;
                float min = axis == 0 ? box.xMin : box.yMin, max = axis == 0 ? box.xMax : box.yMax;
                if (Math.Abs(dir) < 1e-8f)
                {
                    if (origin < min || origin > max) return -1f;
                    continue;
                }
                float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        /// <summary>
        /// As with Raycast, -1 includes the Ignore Raycast layer, which Unity's default mask for
        /// this call leaves out.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, -1);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            AllColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 &&
                (c.IsCircle ? (c.Center - point).sqrMagnitude <= (c.Radius + radius) * (c.Radius + radius)
                            : (c.Bounds.Closest(point) - point).sqrMagnitude <= radius * radius)).ToArray();
    }
}
