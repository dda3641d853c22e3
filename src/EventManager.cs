using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's message bus. Listeners register per event type (the exact type of the event, no base
/// types); QueueEvent delivers on the manager's next Update, in the order queued, and TriggerEvent
/// delivers at once. One manager persists across scene loads; Instance finds it before any other
/// object's Awake and is null once it is gone.
/// </summary>
public class EventManager : MonoBehaviour {

    public delegate void EventDelegate<T>(T e) where T : GameStandardEvent;

    private static EventManager instance;

    public static EventManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<EventManager>();
            }
            return instance;
        }
    }

    private readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();
    private readonly Queue<GameStandardEvent> queue = new Queue<GameStandardEvent>();

    void Awake() {
        if (Instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void AddListener<T>(EventDelegate<T> handler) where T : GameStandardEvent {
        Delegate current;
        listeners.TryGetValue(typeof(T), out current);
        listeners[typeof(T)] = Delegate.Combine(current, handler);
    }

    public void RemoveListener<T>(EventDelegate<T> handler) where T : GameStandardEvent {
        Delegate current;
        if (listeners.TryGetValue(typeof(T), out current)) {
            current = Delegate.Remove(current, handler);
            if (current == null) {
                listeners.Remove(typeof(T));
            } else {
                listeners[typeof(T)] = current;
            }
        }
    }

    public void QueueEvent(GameStandardEvent e) {
        queue.Enqueue(e);
    }

    public void TriggerEvent(GameStandardEvent e) {
        Delegate current;
        if (listeners.TryGetValue(e.GetType(), out current)) {
            foreach (Delegate handler in current.GetInvocationList()) {
                try {
                    handler.DynamicInvoke(e);
                } catch (System.Reflection.TargetInvocationException ex) {
                    Debug.LogException(ex.InnerException);
                }
            }
        }
    }

    void Update() {
        int count = queue.Count;
        while (count-- > 0 && queue.Count > 0) {
            TriggerEvent(queue.Dequeue());
        }
    }

    void OnApplicationQuit() {
        listeners.Clear();
        queue.Clear();
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }
}
