// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and persistent (scene-file) listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // One listener as the scene file would hold it: a target object and the name of a parameterless method.
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private UnityEngine.Object target;
        [SerializeField] private string methodName;

        public PersistentCall() { }

        public PersistentCall(UnityEngine.Object target, string methodName)
        {
            this.target = target;
            this.methodName = methodName;
        }

        internal UnityEngine.Object Target { get { return target; } }
        internal string MethodName { get { return methodName; } }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<UnityAction> runtimeListeners = new List<UnityAction>();

        public UnityEvent() { }

        private List<UnityAction> Runtime
        {
            get { return runtimeListeners ?? (runtimeListeners = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call) { Runtime.Add(call); }

        // Stand-in only: wires a listener the way the editor would store it in the scene file.
        public void AddPersistentListener(UnityEngine.Object target, string methodName)
        {
            if (m_PersistentCalls == null) m_PersistentCalls = new List<PersistentCall>();
            m_PersistentCalls.Add(new PersistentCall(target, methodName));
        }

        public void Invoke()
        {
            if (m_PersistentCalls != null)
            {
                // Unity's persistent calls also carry a call state and an argument mode, and can
                // pass one argument. This stub runs every stored call regardless of state and
                // finds only parameterless methods.
                foreach (PersistentCall call in m_PersistentCalls.ToArray())
                {
                    if (call == null || call.Target == null || string.IsNullOrEmpty(call.MethodName)) continue;
                    MethodInfo method = FindMethod(call.Target.GetType(), call.MethodName);
                    if (method == null)
                    {
                        Debug.LogError("UnityEvent: no method " + call.MethodName + " on " + call.Target.GetType().Name);
                        continue;
                    }
                    try
                    {
                        method.Invoke(call.Target, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                    }
                }
            }
            foreach (UnityAction action in Runtime.ToArray())
            {
                action();
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (method != null) return method;
            }
            return null;
        }
    }
}
