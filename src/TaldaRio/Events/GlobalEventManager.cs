using System;
using System.Collections.Generic;

namespace TaldaRio.Events
{
    /// <summary>
    /// Application-wide events: listeners register per event type and get every event of exactly
    /// that type.
    /// </summary>
    public static class GlobalEventManager
    {
        public delegate void EventDelegate<T>(T e) where T : BaseEvent;

        private static readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

        /// <summary>
        /// Adds a listener once; adding the same one again keeps one registration.
        /// </summary>
        public static void AddListener<T>(EventDelegate<T> listener) where T : BaseEvent
        {
            RemoveListener(listener);
            Delegate current;
            listeners.TryGetValue(typeof(T), out current);
            listeners[typeof(T)] = Delegate.Combine(current, listener);
        }

        public static void RemoveListener<T>(EventDelegate<T> listener) where T : BaseEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current))
            {
                listeners[typeof(T)] = Delegate.Remove(current, listener);
            }
        }

        public static void Raise<T>(T e) where T : BaseEvent
        {
            Delegate current;
            if (listeners.TryGetValue(e.GetType(), out current) && current != null)
            {
                current.DynamicInvoke(e);
            }
        }
    }
}
