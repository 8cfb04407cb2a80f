// Stand-in for the InControl input library: not the real library. Action sets of named actions
// bound to keys of the stand-in keyboard and to controls of the stand-in pad (UnityEngine.Input),
// one-axis actions built from two actions, listening for a new binding, and saving the bindings as
// text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace InControl
{
    /// <summary>
    /// This stub's Key lists only these keys. InControl's Key enum has many more, such as function
    /// keys. A key missing here can't be bound in this stub, and Load drops it, because
    /// BindingSource.Parse returns null for its name.
    /// </summary>
    public enum Key
    {
        None, Space, Return, Escape, Tab, Backspace, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
        UpArrow, DownArrow, LeftArrow, RightArrow,
    }

    /// <summary>
    /// This stub's InputControlType also lists only a subset of InControl's pad controls. Load
    /// drops a saved control name that isn't listed here, as it does for keys.
    /// </summary>
    public enum InputControlType
    {
        None, Action1, Action2, Action3, Action4, Command, Start, Back, Options, Share,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger, LeftStickButton, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
    }

    public enum BindingSourceType { None, DeviceBindingSource, KeyBindingSource }

    public enum BindingSourceRejectionType { None, DuplicateBindingOnAction, DuplicateBindingOnActionSet }

    /// <summary>One binding: a key or a pad control.</summary>
    public sealed class BindingSource : IEquatable<BindingSource>
    {
        readonly string control;

        BindingSource(BindingSourceType type, string control, string name)
        {
            BindingSourceType = type;
            this.control = control;
            Name = name;
        }

        internal static BindingSource Of(Key key) =>
            new BindingSource(BindingSourceType.KeyBindingSource, key >= Key.Key0 && key <= Key.Key9 ? "Alpha" + (key - Key.Key0) : key.ToString(), key.ToString());

        internal static BindingSource Of(InputControlType control) =>
            new BindingSource(BindingSourceType.DeviceBindingSource, control.ToString(), control.ToString());

        internal static BindingSource Parse(string text)
        {
            if (Enum.TryParse(text, out Key key)) return Of(key);
            if (Enum.TryParse(text, out InputControlType control)) return Of(control);
            return null;
        }

        internal static IEnumerable<BindingSource> All() =>
            Enum.GetValues(typeof(Key)).Cast<Key>().Where(k => k != Key.None).Select(Of)
                .Concat(Enum.GetValues(typeof(InputControlType)).Cast<InputControlType>().Where(c => c != InputControlType.None).Select(Of));

        public string Name { get; }
        public BindingSourceType BindingSourceType { get; }

        internal bool IsHeld => UnityEngine.Input.IsHeld(control);
        internal bool WasHeld => UnityEngine.Input.WasHeld(control);

        public bool Equals(BindingSource other) => other != null && other.control == control;
        public override bool Equals(object obj) => Equals(obj as BindingSource);
        public override int GetHashCode() => control.GetHashCode();
    }

    public class BindingListenOptions
    {
        public Action<PlayerAction, BindingSource> OnBindingAdded;
        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
    }

    public class PlayerAction
    {
        readonly List<BindingSource> bindings = new List<BindingSource>();
        readonly List<BindingSource> defaults = new List<BindingSource>();
        readonly PlayerActionSet owner;
        BindingSource replacing;
        static readonly List<PlayerAction> listening = new List<PlayerAction>();
        static readonly HashSet<BindingSource> heldBefore = new HashSet<BindingSource>();
        static int listenFrame = -1;

        static PlayerAction() => UnityEngine.EngineHost.InputUpdated += ListenTick;

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            this.owner = owner;
        }

        public string Name { get; }
        public ReadOnlyCollection<BindingSource> Bindings => bindings.AsReadOnly();

        public void AddDefaultBinding(Key key) => AddDefault(BindingSource.Of(key));
        public void AddDefaultBinding(InputControlType control) => AddDefault(BindingSource.Of(control));

        void AddDefault(BindingSource binding)
        {
            defaults.Add(binding);
            if (!bindings.Contains(binding)) bindings.Add(binding);
        }

        internal void ResetBindings()
        {
            bindings.Clear();
            bindings.AddRange(defaults);
        }

        internal void SetBindings(IEnumerable<BindingSource> loaded)
        {
            bindings.Clear();
            bindings.AddRange(loaded);
        }

        /// <summary>Held on this frame, by any of its bindings.</summary>
        public bool IsPressed => bindings.Any(b => b.IsHeld);

        /// <summary>Went down on this frame: held now by a binding, and by none on the frame before.</summary>
        public bool WasPressed => IsPressed && !bindings.Any(b => b.WasHeld);

        /// <summary>
        /// This stub's Value is only ever 1 or 0, from any binding being held. InControl's
        /// PlayerAction.Value is a float that can fall between 0 and 1 when an analog control such
        /// as a trigger or stick is bound.
        /// </summary>
        public float Value => IsPressed ? 1f : 0f;

        /// <summary>The next key or pad control pressed takes the place of <paramref name="binding"/>
        /// (or is added when it is null), unless another action of the set already has it.</summary>
        public void ListenForBindingReplacing(BindingSource binding)
        {
            replacing = binding;
            if (!listening.Contains(this)) listening.Add(this);
            listenFrame = -1;
            heldBefore.Clear();
            heldBefore.UnionWith(BindingSource.All().Where(b => b.IsHeld));
        }

        public void StopListeningForBinding() => listening.Remove(this);

        /// <summary>Looks, once a frame, for a control newly pressed since listening began.</summary>
        internal static void ListenTick()
        {
            int frame = UnityEngine.Time.frameCount;
            if (listening.Count == 0 || frame == listenFrame) return;
            listenFrame = frame;
            var held = BindingSource.All().Where(b => b.IsHeld).ToList();
            heldBefore.IntersectWith(held);
            BindingSource pressed = held.FirstOrDefault(b => !heldBefore.Contains(b));
            if (pressed == null) return;
            heldBefore.Add(pressed);
            foreach (PlayerAction action in listening.ToList()) action.Found(pressed);
        }

        void Found(BindingSource binding)
        {
            listening.Remove(this);
            BindingListenOptions options = owner.ListenOptions;
            if (owner.Actions.Any(a => a != this && a.bindings.Contains(binding)))
            {
                options.OnBindingRejected?.Invoke(this, binding, BindingSourceRejectionType.DuplicateBindingOnActionSet);
                return;
            }
            int index = replacing == null ? -1 : bindings.IndexOf(replacing);
            if (index >= 0) bindings[index] = binding;
            else if (!bindings.Contains(binding)) bindings.Add(binding);
            options.OnBindingAdded?.Invoke(this, binding);
        }
    }

    /// <summary>The positive action's value less the negative one's.</summary>
    public class PlayerOneAxisAction
    {
        readonly PlayerAction negative, positive;

        internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive)
        {
            this.negative = negative;
            this.positive = positive;
        }

        public float Value => positive.Value - negative.Value;
    }

    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();

        public ReadOnlyCollection<PlayerAction> Actions => actions.AsReadOnly();
        public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();

        protected PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction) =>
            new PlayerOneAxisAction(negativeAction, positiveAction);

        /// <summary>Every action back to its default bindings.</summary>
        public void Reset()
        {
            foreach (PlayerAction action in actions) action.ResetBindings();
        }

        /// <summary>The bindings as text: a line an action, its name then its bindings.</summary>
        public string Save() => string.Join("\n", actions.Select(a => string.Join("\t", new[] { a.Name }.Concat(a.Bindings.Select(b => b.Name)))));

        /// <summary>Reads what Save wrote; actions it does not name keep their bindings.</summary>
        public void Load(string data)
        {
            if (string.IsNullOrEmpty(data)) return;
            foreach (string line in data.Split('\n'))
            {
                string[] parts = line.Split('\t');
                PlayerAction action = actions.FirstOrDefault(a => a.Name == parts[0]);
                action?.SetBindings(parts.Skip(1).Select(BindingSource.Parse).Where(b => b != null));
            }
        }
    }
}
