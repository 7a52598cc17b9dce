// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour with Unity's messages called by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        /// <summary>
        /// A destroyed component still returns its GameObject here, and its GetComponent calls
        /// still work; Unity throws a MissingReferenceException instead.
        /// </summary>
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);

        internal virtual void Kill() { destroyed = true; }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, live;

        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; if (gameObject != null) Sync(); }
        }
        public bool isActiveAndEnabled => live;

        internal override void CopyFrom(Object source)
        {
            base.CopyFrom(source);
            on = ((Behaviour)source).on;
        }

        // Awake on first being active in hierarchy, then OnEnable/OnDisable when "active and enabled" changes.
        internal void Sync()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send(Message.Awake);
                if (destroyed) return;
            }
            bool want = active && on && gameObject.activeInHierarchy;
            if (want == live) return;
            live = want;
            Send(want ? Message.OnEnable : Message.OnDisable);
        }

        internal override void Kill()
        {
            if (live) { live = false; Send(Message.OnDisable); }
            if (awoken) Send(Message.OnDestroy);
            destroyed = true;
        }

        internal enum Message { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause }
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

        // Calls a message declared anywhere in the user's class hierarchy (most derived wins); exceptions are logged as Unity does.
        internal void Send(Message message, bool arg = false)
        {
            MethodInfo[] methods;
            if (!cache.TryGetValue(GetType(), out methods))
            {
                string[] names = Enum.GetNames(typeof(Message));
                cache[GetType()] = methods = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++)
                    for (Type t = GetType(); methods[i] == null && t.Assembly != typeof(Behaviour).Assembly; t = t.BaseType)
                        methods[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, i == (int)Message.OnApplicationPause ? new[] { typeof(bool) } : Type.EmptyTypes, null);
            }
            MethodInfo m = methods[(int)message];
            bool outermost = !StandIn.inFrame;
            StandIn.inFrame = true;
            try { if (m != null) m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            finally { if (outermost) StandIn.DestroyPending(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }
}
