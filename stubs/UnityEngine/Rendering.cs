// Stand-in for the Unity engine's rendering (Renderer, SpriteRenderer, Sprite, Material,
// LineRenderer, ParticleSystemRenderer, TextMesh, Camera): not the real engine. Nothing is drawn;
// renderers keep their state, and a sprite counts as visible while it lies inside the main
// camera's view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>A blank placeholder sprite (the art is not part of the scripts).</summary>
        public static Sprite Blank(string name) => new Sprite { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var f in source.floats) floats[f.Key] = f.Value;
            foreach (var c in source.colors) colors[c.Key] = c.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0f;
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : property == "_Color" ? Color.white : Color.clear;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        [NonSerialized] bool wasVisible;

        /// <summary>This renderer's own material: a copy of the shared one made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material("Default") : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        public bool isVisible => enabled && gameObject.activeInHierarchy && Camera.main is Camera cam && cam.Contains(transform.position);

        /// <summary>Sends OnBecameVisible and OnBecameInvisible where visibility changed this frame.</summary>
        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (Renderer r in EngineHost.SceneObjects().SelectMany(g => g.components).OfType<Renderer>().ToList())
            {
                if (r.destroyed) continue;
                bool visible = r.enabled && r.gameObject.activeInHierarchy && cam != null && cam.Contains(r.transform.position);
                if (visible == r.wasVisible) continue;
                r.wasVisible = visible;
                EngineHost.Broadcast(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    /// <summary>The renderer that draws a particle system (its sorting order, its material).</summary>
    public class ParticleSystemRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public AnimationCurve widthCurve = new AnimationCurve();
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        static Camera mainCamera;

        /// <summary>The first enabled camera tagged MainCamera (kept while it stays so).</summary>
        public static Camera main
        {
            get
            {
                if (mainCamera == null || !mainCamera.isActiveAndEnabled || !mainCamera.CompareTag("MainCamera"))
                    mainCamera = GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
                return mainCamera;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3((position.x - p.x + halfWidth) / (2 * halfWidth), (position.y - p.y + halfHeight) / (2 * halfHeight), position.z - p.z);
        }

        internal bool Contains(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }
}
