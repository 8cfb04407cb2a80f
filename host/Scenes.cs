// The scenes, built in code as the scene files would hold them: one builder per scene name, each a
// method of this class marked with [Scene] (host/Scenes/NAME.cs).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[AttributeUsage(AttributeTargets.Method)]
public sealed class SceneAttribute : Attribute
{
    public SceneAttribute(string name) { Name = name; }
    public string Name { get; }
}

public static partial class Scenes
{
    public static void RegisterAll()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            if (m.GetCustomAttribute<SceneAttribute>() is SceneAttribute scene)
                EngineHost.RegisterScene(scene.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
    }

    /// <summary>A new scene object, optionally under a parent, at a position.</summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>A new UI text.</summary>
    public static Text MakeText(string name, Transform parent = null, string text = "")
    {
        var label = MakeUI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A new UI object (with a RectTransform).</summary>
    public static GameObject MakeUI(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
}
