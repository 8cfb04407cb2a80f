// Stand-in for the Unity engine's UI parts (UnityEngine.UI Graphic, Text, Image; UnityEngine.Events
// UnityEvent; UnityEngine.Rendering.PostProcessing volume and profile): not the real engine or its
// packages. Nothing is drawn; each keeps its state.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}

namespace UnityEngine.Events
{
    /// <summary>A list of calls; the host adds the ones the inspector would wire.</summary>
    [Serializable]
    public class UnityEvent
    {
        public List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (Action call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile : Object
    {
        public PostProcessProfile(string name) { this.name = name; }
    }

    public class PostProcessVolume : Behaviour
    {
        public PostProcessProfile profile;
    }
}
