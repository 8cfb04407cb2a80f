// Stand-in for the Unity engine (MonoBehaviour, coroutines and their yield instructions, message
// lookup): not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value != null, value, typeof(IEnumerator));
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            return Run(routine, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

        Coroutine Run(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine, methodName);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.methodName == methodName) c.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.root == routine) c.Stop();
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        /// <summary>True when what the coroutine waits for is over at this point of the frame.</summary>
        internal bool Ready(EngineHost.Phase phase)
        {
            switch (waitingFor)
            {
                case null: return phase == EngineHost.Phase.Update;
                case WaitForSeconds w: return phase == EngineHost.Phase.Update && Time.time >= resumeAt;
                case WaitForSecondsRealtime w: return phase == EngineHost.Phase.Update && Time.unscaledTime >= resumeAt;
                case WaitForFixedUpdate _: return phase == EngineHost.Phase.Fixed;
                case WaitForEndOfFrame _: return phase == EngineHost.Phase.EndOfFrame;
                case Coroutine c: return c.done && phase == EngineHost.Phase.Update;
                default: return phase == EngineHost.Phase.Update;
            }
        }

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Stop();
                    EngineHost.ReportException(e);
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) continue;
                    waitingFor = custom;
                    return;
                }
                if (current is Coroutine other && other.done) continue;
                waitingFor = current;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (current is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.waitTime;
                return;
            }
            if (!done) Stop();
        }

        internal void Tick(EngineHost.Phase phase)
        {
            if (done) return;
            if (waitingFor is CustomYieldInstruction custom)
            {
                if (phase != EngineHost.Phase.Update || custom.keepWaiting) return;
            }
            else if (!Ready(phase)) return;
            waitingFor = null;
            Step();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            until = Time.unscaledTime + time;
        }

        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>Finds and calls Unity messages by name: the most-derived declaration wins, private
    /// ones included.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> cache = new Dictionary<(Type, string, int, Type), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>With an argument: a one-parameter method that takes it, else a parameterless one.
        /// Without: a parameterless one.</summary>
        internal static MethodInfo Find(Type type, string name, bool hasArgument, object argument, Type returnType = null)
        {
            Type argumentType = argument?.GetType();
            var key = (type, name, hasArgument ? 1 : 0, argumentType);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo parameterless = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    if (returnType != null && !returnType.IsAssignableFrom(m.ReturnType)) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (hasArgument && p.Length == 1 && (argument == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(argument)))
                        return cache[key] = m;
                    if (p.Length == 0 && parameterless == null) parameterless = m;
                }
                if (parameterless != null && !hasArgument) break;
            }
            return cache[key] = parameterless;
        }

        internal static bool Call(MonoBehaviour target, string name, object argument)
        {
            MethodInfo m = Find(target.GetType(), name, argument != null, argument);
            if (m == null) return false;
            Invoke(target, m, m.GetParameters().Length == 1 ? new[] { argument } : null);
            return true;
        }

        internal static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                // Any message that returns an IEnumerator starts as a coroutine in this stub.
                // Unity does this for Start and the collision and trigger messages, but not for
                // Update, which it reports as an error.
                if (result is IEnumerator routine && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.ReportException(e.InnerException);
            }
        }
    }
}
