// Stand-in for UnityEngine.Events (the engine cannot be had here): UnityAction delegates and the
// UnityEvent listener list. [Serializable] so Instantiate copies the event, listeners included.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void RemoveListener(UnityAction call) { m_Calls.RemoveAll(c => c == call); }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        // Listeners added or removed while invoking take effect from the next Invoke, as in Unity.
        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }
}
