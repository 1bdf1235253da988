// Stand-in for Unity's UnityAction and UnityEvent: listener lists that Invoke runs in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        // Removes every listener equal to call (same method on the same target), as Unity does.
        public void RemoveListener(UnityAction call) { _calls.RemoveAll(c => c.Equals(call)); }

        public void RemoveAllListeners() { _calls.Clear(); }

        // Runs a copy of the list, so listeners may add or remove listeners while it runs.
        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { _calls.RemoveAll(c => c.Equals(call)); }

        public void RemoveAllListeners() { _calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _calls.ToArray())
                call(arg0);
        }
    }
}
