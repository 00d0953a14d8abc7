// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent, a list of runtime listeners
// that Invoke calls in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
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
            // A listener may add or remove listeners; this call uses the list as it was.
            foreach (UnityAction call in Calls.ToArray()) call();
        }
    }
}
