// Stand-in for the Unity engine's UnityEvent: runtime listeners, and the persistent calls that a
// scene file holds (target and method name), which Instantiate points at the copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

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
        /// the fixed argument.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent()
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (!call.target) continue;
                var m = Engine.FindMethod(call.target.GetType(), call.methodName);
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                // No argument: the editor's None, a null object.
                var callArgs = m.GetParameters().Length == 0 ? new object[0] : new[] { call.argument };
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

        List<UnityAction> Listeners { get { return _listeners ?? (_listeners = new List<UnityAction>()); } }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in Listeners.ToArray()) l();
        }
    }
}
