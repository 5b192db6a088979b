// stand-in for the Unity engine: UnityEvent and its listeners
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>
        /// Runs only listeners added through AddListener; Unity's UnityEvent also runs persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            listeners.ToList().ForEach(l => l());
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            listeners.ToList().ForEach(l => l(arg0));
        }
    }
}
