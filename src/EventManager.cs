/*
 * Sends game events by EventDefineEnum to the weak listeners added for them; listeners whose owner
 * is gone are dropped when an event is sent.
 */
using System.Collections.Generic;

public class EventManager : TSingleton<EventManager>
{
    /// <summary>
    /// One list per event type; plain and typed listeners of the same type share it.
    /// </summary>
    private readonly Dictionary<EventDefineEnum, List<WeakDelegateBase>> listeners = new Dictionary<EventDefineEnum, List<WeakDelegateBase>>();

    public void AddListener(EventDefineEnum eventType, WeakDelegate listener)
    {
        // Both overloads go through Add, so an equal listener already in the list is not added
        // twice.
        Add(eventType, listener);
    }

    public void AddListener<T>(EventDefineEnum eventType, WeakDelegate<T> listener)
    {
        Add(eventType, listener);
    }

    public void RemoveListener(EventDefineEnum eventType, WeakDelegate listener)
    {
        Remove(eventType, listener);
    }

    public void RemoveListener<T>(EventDefineEnum eventType, WeakDelegate<T> listener)
    {
        Remove(eventType, listener);
    }

    public void SendEvent(EventDefineEnum eventType)
    {
        foreach (WeakDelegateBase listener in GetLiveListeners(eventType))
        {
            // Only listeners without an argument are called; typed ones in the same list are
            // skipped.
            WeakDelegate callback = listener as WeakDelegate;
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }

    public void SendEvent<T>(EventDefineEnum eventType, T argument)
    {
        foreach (WeakDelegateBase listener in GetLiveListeners(eventType))
        {
            // Only listeners of the same argument type are called; a WeakDelegate<int> is skipped
            // when a string is sent, as are listeners without an argument.
            WeakDelegate<T> callback = listener as WeakDelegate<T>;
            if (callback != null)
            {
                callback.Invoke(argument);
            }
        }
    }

    private void Add(EventDefineEnum eventType, WeakDelegateBase listener)
    {
        List<WeakDelegateBase> list;
        if (!listeners.TryGetValue(eventType, out list))
        {
            list = new List<WeakDelegateBase>();
            listeners.Add(eventType, list);
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    private void Remove(EventDefineEnum eventType, WeakDelegateBase listener)
    {
        List<WeakDelegateBase> list;
        if (listeners.TryGetValue(eventType, out list))
        {
            // Removing from a type that has no list does nothing.
            list.Remove(listener);
        }
    }

    private List<WeakDelegateBase> GetLiveListeners(EventDefineEnum eventType)
    {
        List<WeakDelegateBase> list;
        if (!listeners.TryGetValue(eventType, out list))
        {
            // A type nobody listens to gives an empty list and adds no entry.
            return new List<WeakDelegateBase>();
        }
        // Listeners whose owner is gone are dropped here, so sending an event is what cleans the
        // lists.
        list.RemoveAll(listener => !listener.IsAlive);
        // A copy is returned so callbacks can add or remove listeners while the event is being
        // sent without changing the list being looped over.
        return new List<WeakDelegateBase>(list);
    }
}
