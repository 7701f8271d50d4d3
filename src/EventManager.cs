using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events: listeners register with StartListening and all run on TriggerEvent. A listener
/// whose component has been destroyed is dropped instead of called.
/// </summary>
public static class EventManager
{
    static Dictionary<string, UnityAction> events = new Dictionary<string, UnityAction>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityAction current;
        events.TryGetValue(eventName, out current);
        events[eventName] = current + listener;
    }

    public static void TriggerEvent(string eventName)
    {
        UnityAction current;
        if (!events.TryGetValue(eventName, out current) || current == null) return;
        foreach (UnityAction listener in current.GetInvocationList())
        {
            UnityEngine.Object target = listener.Target as UnityEngine.Object;
            if (!ReferenceEquals(target, null) && target == null)
            {
                events[eventName] -= listener;
                continue;
            }
            listener();
        }
    }
}
