using System;
using System.Collections.Generic;

/// <summary>
/// Base of the events sent through EventManager.
/// </summary>
public class GameEvent
{
}

/// <summary>
/// Sends each raised event to the listeners of its type.
/// </summary>
public class EventManager : genericSingletonClass<EventManager>
{
    private Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

    public void AddListener<T>(Action<T> listener) where T : GameEvent
    {
        if (!_listeners.ContainsKey(typeof(T)))
        {
            _listeners.Add(typeof(T), new List<Delegate>());
        }
        _listeners[typeof(T)].Add(listener);
    }

    public void RemoveListener<T>(Action<T> listener) where T : GameEvent
    {
        if (_listeners.ContainsKey(typeof(T)))
        {
            _listeners[typeof(T)].Remove(listener);
        }
    }

    public void Raise<T>(T ev) where T : GameEvent
    {
        if (!_listeners.ContainsKey(typeof(T)))
        {
            return;
        }
        // A copy, so a listener may add or remove listeners while the event is sent.
        foreach (Delegate listener in _listeners[typeof(T)].ToArray())
        {
            ((Action<T>)listener)(ev);
        }
    }
}
