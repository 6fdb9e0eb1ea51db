// Stand-in for the Unity engine (see README): the editor call that wires a persistent listener,
// as the inspector does; the host uses it to set up its scenes.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.persistent.Add(call);
    }
}
