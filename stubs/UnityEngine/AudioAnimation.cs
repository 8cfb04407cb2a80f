// Stand-in for the Unity engine's audio, animator and particle parts (AudioSource, AudioClip,
// AudioMixer, Animator, ParticleSystem): not the real engine. Nothing is heard or drawn: each keeps
// its state over game time (a sound plays for its clip's length, particles live for their
// lifetime after they are emitted).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip of the given length (the sounds are not part of the scripts).</summary>
        public static AudioClip Blank(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] float playedAt = float.NaN;

        public bool isPlaying =>
            !float.IsNaN(playedAt) && clip != null && (loop || Time.time - playedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f));

        public void Play()
        {
            // An inactive object or a disabled source makes Play do nothing here, silently, while
            // Unity logs a warning in that case.
            if (!gameObject.activeInHierarchy || !enabled) return;
            playedAt = Time.time;
        }

        public void Stop() => playedAt = float.NaN;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        /// <summary>
        /// The trigger stays true until the name is set again, because nothing here consumes it; in
        /// Unity a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 1f;
        public float rate = 10f;
        public float frameOverTime;
        public bool emissionEnabled = true;
        [NonSerialized] float emitFrom = float.NaN, emitUntil = float.NaN;
        [NonSerialized] float lastFrom = float.NaN, lastUntil = float.NaN, lastRate;

        public struct MinMaxCurve
        {
            /// <summary>
            /// Only a constant is held here, while Unity's MinMaxCurve also has curve and
            /// two-constant modes.
            /// </summary>
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.SetEmission(value, system.rate); }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.SetEmission(system.emissionEnabled, value.constant); }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem system;
            internal TextureSheetAnimationModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve frameOverTime { get => system.frameOverTime; set => system.frameOverTime = value.constant; }
        }

        public EmissionModule emission => new EmissionModule(this);
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public bool enableEmission { get => emissionEnabled; set => SetEmission(value, rate); }

        float EmitEnd => float.IsNaN(emitUntil) ? (loop ? float.PositiveInfinity : emitFrom + duration) : emitUntil;

        public bool isPlaying => !float.IsNaN(emitFrom) && (Time.time < EmitEnd || (!loop && float.IsNaN(emitUntil) && particleCount > 0));

        /// <summary>Particles emitted at the rate over the emitting time that are still within their
        /// lifetime.</summary>
        public int particleCount => Count(emitFrom, EmitEnd, emissionEnabled ? rate : 0f) + Count(lastFrom, lastUntil, lastRate);

        int Count(float from, float until, float r)
        {
            if (float.IsNaN(from) || r <= 0f) return 0;
            float now = Time.time;
            float span = Math.Min(now, until) - Math.Max(from, now - startLifetime);
            return span < 0f ? 0 : Math.Max(1, (int)Math.Ceiling(span * r));
        }

        public bool IsAlive() => IsAlive(true);

        public bool IsAlive(bool withChildren)
        {
            if (isPlaying || particleCount > 0) return true;
            if (!withChildren) return false;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                if (child != this && child.IsAlive(false)) return true;
            return false;
        }

        void Segment()
        {
            lastFrom = emitFrom;
            lastUntil = Math.Min(EmitEnd, Time.time);
            lastRate = emissionEnabled ? rate : 0f;
        }

        void SetEmission(bool enabled, float newRate)
        {
            if (!float.IsNaN(emitFrom) && Time.time < EmitEnd)
            {
                Segment();
                emitFrom = Time.time;
            }
            emissionEnabled = enabled;
            rate = newRate;
        }

        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                if (float.IsNaN(ps.emitFrom) || Time.time >= ps.EmitEnd) ps.Begin();
        }

        void Begin()
        {
            if (!float.IsNaN(emitFrom)) Segment();
            emitFrom = Time.time;
            emitUntil = float.NaN;
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                if (!float.IsNaN(ps.emitFrom) && Time.time < ps.EmitEnd) ps.emitUntil = Time.time;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public AudioMixer(string name) { this.name = name; }

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and true returned here, while Unity's SetFloat returns false
            // for a parameter the mixer does not expose.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
