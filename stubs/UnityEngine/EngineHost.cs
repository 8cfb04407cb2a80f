// The host's side of the Unity engine stand-in: not part of Unity. This one static class steps the
// frames (fixed steps with physics, Update, coroutines, LateUpdate, destroys and a pending scene
// load), holds the live objects, the scene builders and prefab building, the stand-in keyboard and
// pad, and the log. The start program in host/ and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public enum Phase { Fixed, Update, EndOfFrame }

        /// <summary>Length of one rendered frame, in unscaled seconds.</summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object target, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static List<Component> loadingComponents;
        static string pendingScene;
        static float fixedAccumulator;

        /// <summary>Where Debug.Log lines go; the start program prints them, tests collect them.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static bool SceneLoadFailed { get; private set; }
        public static string ActiveScene { get; private set; } = "";
        public static int ExceptionCount { get; private set; }
        internal static bool BuildingPrefab { get; private set; }

        /// <summary>Runs at the start of each frame, after the keyboard and pad are read (the input
        /// library's own update).</summary>
        internal static event Action InputUpdated;

        // ---- Objects and lifecycle ----

        internal static void Register(GameObject go)
        {
            if (!go.isPrefab) objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => o.InScene);

        /// <summary>Every live scene object, roots and children, in creation order.</summary>
        public static IReadOnlyList<GameObject> LiveObjects() => SceneObjects().ToList();

        internal static void Added(Component c) => Spawned(new[] { c });

        /// <summary>New components get Awake now, or once the scene being loaded is built.</summary>
        internal static void Spawned(IList<Component> components)
        {
            if (components.Count == 0 || !components[0].gameObject.InScene) return;
            if (loadingComponents != null) loadingComponents.AddRange(components);
            else Awaken(components);
        }

        /// <summary>Awake then OnEnable for components whose object is active, as a new or newly
        /// activated object gets them; Start is queued for the next frame.</summary>
        internal static void Awaken(IEnumerable<Component> components)
        {
            var list = components.ToList();
            foreach (Component c in list)
            {
                if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    behaviours.Add(mb);
                    Message(mb, "Awake");
                }
            }
            foreach (Component c in list)
            {
                if (c is Behaviour b && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Enable(b);
                if (c is AudioSource source && !source.destroyed && source.gameObject.activeInHierarchy && source.playOnAwake) source.Play();
                if (c is ParticleSystem ps && !ps.destroyed && ps.gameObject.activeInHierarchy && ps.playOnAwake) ps.Play();
            }
        }

        static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour mb)
            {
                if (!mb.awoken || mb.enabledCalled) return;
                mb.enabledCalled = true;
                Message(mb, "OnEnable");
                if (!mb.started && !pendingStarts.Contains(mb)) pendingStarts.Add(mb);
            }
        }

        static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Message(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.InScene || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b);
            else Disable(b);
        }

        internal static void Deactivated(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                Disable(mb);
            }
        }

        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Messages.Find(mb.GetType(), name, false, null);
            if (m != null) Messages.Invoke(mb, m, null);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            pendingDestroys.Add((target, Time.time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
                    foreach (Component c in t.gameObject.components.ToList())
                        DestroyComponent(c);
                go.transform.SetParent(null, true);
                foreach (Transform t in go.transform.SelfAndDescendants().ToList()) t.gameObject.destroyed = true;
                objects.RemoveAll(o => o.destroyed);
            }
            else if (target is Component c && !(c is Transform)) DestroyComponent(c);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (c.gameObject.activeInHierarchy && mb.enabled) Disable(mb);
                if (mb.awoken) Message(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- Prefabs and scenes ----

        /// <summary>Builds a prefab: objects made inside <paramref name="build"/> stay out of the scene,
        /// and run no Awake or Start. Prefabs are built once and kept by name.</summary>
        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            if (prefabs.TryGetValue(name, out GameObject made)) return made;
            bool outer = BuildingPrefab;
            BuildingPrefab = true;
            try
            {
                made = build();
            }
            finally
            {
                BuildingPrefab = outer;
            }
            made.name = name;
            return prefabs[name] = made;
        }

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        public static bool HasScene(string name) => sceneBuilders.ContainsKey(name);

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, then the
        /// builder runs; Awake and OnEnable run once the whole scene is built.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!sceneBuilders.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                SceneLoadFailed = true;
                QuitRequested = true;
                return;
            }
            foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                DestroyNow(go);
            pendingDestroys.RemoveAll(d => d.target.destroyed);
            Write("Loading scene " + name);
            ActiveScene = name;
            Time.levelLoadTime = Time.time;
            loadingComponents = new List<Component>();
            try
            {
                builder();
            }
            finally
            {
                var loaded = loadingComponents;
                loadingComponents = null;
                Awaken(loaded);
            }
        }

        /// <summary>Clears every object, the time, the input and the settings, for a fresh run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            pendingStarts.Clear();
            prefabs.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            QuitRequested = false;
            SceneLoadFailed = false;
            ExceptionCount = 0;
            ActiveScene = "";
            Log.Clear();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reset();
            Screen.Reset();
            Random.InitState(Environment.TickCount);
        }

        // ---- The frame loop ----

        /// <summary>Runs one frame: fixed steps with physics, Update, coroutines, LateUpdate, the end
        /// of the frame, then destroys and a pending scene load.</summary>
        public static void Step()
        {
            Input.BeginFrame();
            Time.BeginFrame(FrameTime);
            InputUpdated?.Invoke();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Tick(Phase.Fixed);
                Time.inFixedStep = false;
            }
            Call("Update");
            Tick(Phase.Update);
            Call("LateUpdate");
            Renderer.UpdateVisibility();
            Tick(Phase.EndOfFrame);
            FinishFrame();
        }

        static void FinishFrame()
        {
            foreach (var d in pendingDestroys.Where(d => d.at <= Time.time).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.target);
            }
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>Runs frames until <paramref name="seconds"/> of unscaled game time have passed, or
        /// the application quits.</summary>
        public static void Run(float seconds, Action<float> beforeFrame = null)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f && !QuitRequested)
            {
                beforeFrame?.Invoke(Time.unscaledTime + FrameTime);
                Step();
            }
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var starting = pendingStarts.ToList();
                pendingStarts.Clear();
                foreach (MonoBehaviour mb in starting)
                {
                    if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> updateCache = new Dictionary<(Type, string), MethodInfo>();

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.destroyed || !mb.started || !mb.isActiveAndEnabled) continue;
                if (!updateCache.TryGetValue((mb.GetType(), message), out MethodInfo m))
                    updateCache[(mb.GetType(), message)] = m = Messages.Find(mb.GetType(), message, false, null);
                if (m != null) Messages.Invoke(mb, m, null);
            }
            RunStarts();
        }

        static void Tick(Phase phase)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                foreach (Coroutine c in mb.coroutines.ToList())
                    if (!mb.destroyed) c.Tick(phase);
        }

        /// <summary>Sends a message to every live behaviour of the object (physics and visibility
        /// messages).</summary>
        internal static void Broadcast(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.awoken) continue;
                MethodInfo m = Messages.Find(mb.GetType(), message, true, argument);
                if (m != null) Messages.Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
        }

        // ---- Log ----

        internal static void Write(string line)
        {
            string stamped = "[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + line;
            Log.Add(stamped);
            Output?.Invoke(stamped);
        }

        internal static void ReportException(Exception e)
        {
            ExceptionCount++;
            Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
