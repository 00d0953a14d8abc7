// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent. An event holds the calls set
// in the inspector (persistent calls: a target object and the name of its method, serialized with the event,
// so Instantiate copies them pointing into the copy), invoked first, then the runtime listeners in the order
// they were added. UnityEditor.Events.UnityEventTools adds a persistent call, as the inspector does (with an
// int argument set in the inspector, or none).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string methodName;
            public bool intMode;
            public int intArgument;
        }

        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // A call whose target is gone does nothing, as in Unity.
        protected void InvokePersistentCalls()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo method = EngineLoop.FindMethod(call.target.GetType(), call.methodName, call.intMode ? 1 : 0);
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, call.intMode ? new object[] { call.intArgument } : null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // Runtime listeners are not serialized, so a copied object starts with none (created on demand).
        [NonSerialized] List<UnityAction> m_calls;
        List<UnityAction> Calls { get { return m_calls ?? (m_calls = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void RemoveAllListeners() { Calls.Clear(); }

        public void Invoke()
        {
            InvokePersistentCalls();
            // A listener may add or remove listeners; this call uses the list as it was.
            foreach (UnityAction call in Calls.ToArray()) call();
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    // The inspector's part: a persistent call to a method of a scene or prefab object.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { Add(unityEvent, call, false, 0); }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { Add(unityEvent, call, true, argument); }

        static void Add(UnityEventBase unityEvent, Delegate call, bool intMode, int argument)
        {
            var target = call.Target as UnityEngine.Object;
            if (target == null) throw new ArgumentException("a persistent call needs a method of a UnityEngine.Object");
            unityEvent.m_PersistentCalls.Add(new UnityEventBase.PersistentCall { target = target, methodName = call.Method.Name, intMode = intMode, intArgument = argument });
        }
    }
}
