// Stand-in for Unity's scripts and coroutines (MonoBehaviour, Coroutine, WaitForSeconds) and its script messages: just enough to run the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (destroyed || !gameObject.activeInHierarchy || gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            EngineHost.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: its iterator and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        long resumeFrame;
        double resumeTime;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready => (waitFor == null || waitFor.done) && EngineHost.frameCount >= resumeFrame
                               && EngineHost.gameTime + 1e-5 >= resumeTime;

        internal void Advance()
        {
            object current;
            try
            {
                if (!routine.MoveNext()) { Stop(); return; }
                current = routine.Current;
            }
            catch (Exception e)
            {
                Messages.LogException(e);
                Stop();
                return;
            }
            resumeFrame = EngineHost.frameCount + 1;
            resumeTime = 0;
            waitFor = null;
            if (current is WaitForSeconds w) resumeTime = EngineHost.gameTime + w.seconds;
            else if (current is Coroutine c) waitFor = c;
            else if (current is IEnumerator nested) waitFor = owner.StartCoroutine(nested);
            if (waitFor != null && !waitFor.done) waitFor.waiter = this;
        }

        Coroutine waiter;   // resumed in the same frame this one ends

        internal void Stop()
        {
            if (done) return;
            done = true;
            owner.coroutines.Remove(this);
            if (waiter != null && !waiter.done && !waiter.owner.destroyed && waiter.owner.gameObject.activeInHierarchy
                && EngineHost.frameCount >= waiter.resumeFrame) waiter.Advance();
        }
    }

    /// <summary>Script messages (Awake, Start, Update, ...) found by reflection and cached per type.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = Array.Empty<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static bool Has(Component target, string name) => Find(target.GetType(), name).Length > 0;

        /// <summary>Calls the method if the script has it; an exception is logged, as Unity does. Returns whether it exists.</summary>
        internal static bool Send(Component target, string name, object arg = null)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo m = methods[0];
            foreach (MethodInfo candidate in methods)
                if (candidate.GetParameters().Length == (arg == null ? 0 : 1)) { m = candidate; break; }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(target, args);
                // Whatever message is called, an IEnumerator it returns is started as a coroutine.
                // Unity does this only for some messages, such as Start, and not for Update.
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var stack = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd())
                .Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"));
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack));
        }
    }
}
