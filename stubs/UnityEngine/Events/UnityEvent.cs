// Stand-in for the Unity engine's UnityEvent: runtime listeners, and the persistent calls that a
// scene file holds (target and method name), which Instantiate points at the copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Stand-in only: the wiring a scene file holds, calling target.methodName with
        /// the fixed argument, or with the event's own arguments when none is given.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        protected void InvokePersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (!call.target) continue;
                var m = Engine.FindMethod(call.target.GetType(), call.methodName);
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                // No argument and none from the event: the editor's None, a null object.
                var callArgs = m.GetParameters().Length == 0 ? new object[0] : call.argument != null ? new[] { call.argument } : args.Length > 0 ? args : new object[1];
                try
                {
                    m.Invoke(call.target, callArgs);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        List<UnityAction> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction>()); } }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var l in Listeners.ToArray()) l();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        List<UnityAction<T0>> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction<T0>>()); } }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in Listeners.ToArray()) l(arg0);
        }
    }
}
