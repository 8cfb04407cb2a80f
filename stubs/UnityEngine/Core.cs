// Stand-in for the Unity engine (Time, Debug, Application, PlayerPrefs, SceneManager, Screen,
// Cursor, Input): not the real engine. The host's frame loop drives the clock and the stand-in
// keyboard and pad.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, unscaledDelta;
        internal static bool inFixedStep;
        internal static float levelLoadTime;

        /// <summary>
        /// Inside a fixed step this still gives the frame's time, while in Unity Time.time read in
        /// FixedUpdate gives the fixed step's time.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float unscaled)
        {
            unscaledDelta = unscaled;
            scaledDelta = unscaled * timeScale;
            unscaledTime += unscaled;
            time += scaledDelta;
            frameCount++;
        }

        internal static void Reset()
        {
            time = unscaledTime = levelLoadTime = scaledDelta = unscaledDelta = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            inFixedStep = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => EngineHost.Write("Error: " + message);
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }

        public static void Quit()
        {
            EngineHost.Write("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    /// <summary>Int, float and string settings kept in a text file: its path comes from the
    /// PLAYERPREFS_PATH environment variable, else PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char kind, string value)> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p.Length > 0 ? p : "PlayerPrefs.txt";

        static Dictionary<string, (char kind, string value)> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, (char kind, string value)>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3) values[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static void Set(string key, char kind, string value)
        {
            if (Values.TryGetValue(key, out var old) && old == (kind, value)) return;
            Values[key] = (kind, value);
            // Every changed value goes to the file at once here, while Unity writes to disk only
            // on Save or when the application quits.
            Save();
        }

        public static void Save() =>
            File.WriteAllLines(FilePath, Values.Select(v => v.Value.kind + "\t" + Escape(v.Key) + "\t" + Escape(v.Value.value)));

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.kind == 'i' ? int.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && v.kind == 'f' ? float.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.kind == 's' ? v.value : defaultValue;

        /// <summary>Forgets what was read, so the next call reads the file that PLAYERPREFS_PATH names.</summary>
        internal static void Reset() => values = null;
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size applies at once here, while Unity applies a resolution change only when
            // the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
            SetResolution(1920, 1080, true);
        }

        static Screen() => Reset();
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Members take consecutive values from zero here, unlike Unity's KeyCode, whose values are
        /// fixed codes (A is 97); Input compares keys by their names, so only the names matter.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }

    /// <summary>The stand-in keyboard and pad: the host presses and releases keys (KeyCode names)
    /// and pad controls (InControl's InputControlType names) between frames.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>(), requested = new HashSet<string>();

        /// <summary>Holds a key or pad control from the next frame on.</summary>
        public static void Press(string control) => requested.Add(control);

        public static void Release(string control) => requested.Remove(control);

        internal static void BeginFrame()
        {
            previous.Clear();
            previous.UnionWith(held);
            held.Clear();
            held.UnionWith(requested);
        }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            requested.Clear();
        }

        /// <summary>Whether a key or pad control is held this frame.</summary>
        public static bool IsHeld(string control) => held.Contains(control);

        /// <summary>Whether a key or pad control was held on the frame before.</summary>
        public static bool WasHeld(string control) => previous.Contains(control);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key.ToString()) && !previous.Contains(key.ToString());

        public static bool anyKeyDown => held.Any(k => !previous.Contains(k));

        /// <summary>The scripts read only the mouse's axes, and the stand-in has no mouse: it never
        /// moves.</summary>
        public static float GetAxis(string axisName) => 0f;

        /// <summary>
        /// The button name is looked up directly as a held control; Unity reads virtual buttons set
        /// up in its Input Manager and throws for a name not set up there, where this returns
        /// false.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}
