/*
 * One process-wide instance, made on the first GetInstance, maps each event type to its delegates,
 * and PostNotification calls them at once, in registration order, with the same NotifyEvent. It is
 * a plain object rather than a component, so it outlives scene loads, and listeners remove
 * themselves, as UI_LightIcon does in OnDestroy.
 */
using System.Collections.Generic;

public delegate void EventListenerDelegate(NotifyEvent evt);

public class NotifyEvent
{
    /// <summary>
    /// Type picks the listener list; Sender is passed through untouched.
    /// </summary>
    public string Type { get; private set; }
    public object Sender { get; private set; }

    public NotifyEvent(string type, object sender)
    {
        Type = type;
        Sender = sender;
    }
}

/// <summary>
/// Observers by event name. A post calls a copy of the list, so handlers may add or remove; an empty
/// or null event name is ignored, as MessageCenter.DispatchMessage does.
/// </summary>
public class MyNotificationCenter
{
    private static MyNotificationCenter _instance;

    private readonly Dictionary<string, List<EventListenerDelegate>> _observers = new Dictionary<string, List<EventListenerDelegate>>();

    public static MyNotificationCenter GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MyNotificationCenter();
        }
        return _instance;
    }

    public void RegisterObserver(string type, EventListenerDelegate listener)
    {
        if (string.IsNullOrEmpty(type))
        {
            return;
        }
        List<EventListenerDelegate> list;
        if (!_observers.TryGetValue(type, out list))
        {
            list = new List<EventListenerDelegate>();
            _observers.Add(type, list);
        }
        // A delegate added twice is called twice per post.
        list.Add(listener);
    }

    public void RemoveObserver(string type, EventListenerDelegate listener)
    {
        List<EventListenerDelegate> list;
        if (!string.IsNullOrEmpty(type) && _observers.TryGetValue(type, out list))
        {
            // Takes out one matching copy; an emptied list stays in the dictionary.
            list.Remove(listener);
        }
    }

    public void RemoveAllObservers()
    {
        // Drops every listener of every type.
        _observers.Clear();
    }

    public void PostNotification(NotifyEvent evt)
    {
        List<EventListenerDelegate> list;
        if (string.IsNullOrEmpty(evt.Type) || !_observers.TryGetValue(evt.Type, out list))
        {
            return;
        }
        foreach (EventListenerDelegate listener in list.ToArray())
        {
            listener(evt);
        }
    }
}
