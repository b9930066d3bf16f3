// Stand-in for the Unity engine (UnityEngine.Events): not Unity's code; a plain deterministic replacement.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Calls its listeners in the order they were added (the list as it was when Invoke started).</summary>
    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call?.Invoke();
        }
    }
}
