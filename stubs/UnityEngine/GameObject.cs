// Stand-in for the Unity engine (UnityEngine): GameObject, its components and the registry of live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, keepOnLoad;
        readonly Transform tr = new Transform();

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            objName = name;
            tr.gameObject = this;
            this.components.Add(tr);
            all.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.parentTr == null || tr.parentTr.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Sync();
        }

        // Brings every behaviour of this tree in line with its active state (Awake, OnEnable, OnDisable).
        internal void Sync()
        {
            foreach (Component c in components.ToArray())
                if (c is Behaviour && !c.destroyed && !destroyed) ((Behaviour)c).Sync();
            foreach (Transform child in tr.children.ToArray()) if (!destroyed) child.gameObject.Sync();
        }

        internal override void CopyFrom(Object source)
        {
            base.CopyFrom(source);
            selfActive = ((GameObject)source).selfActive;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in tr.children.ToArray()) child.gameObject.DestroyTree();
            for (int i = components.Count - 1; i >= 0; i--) components[i].Kill();
            destroyed = true;
            all.Remove(this);
        }

        internal void RemoveComponent(Component c)
        {
            c.Kill();
            components.Remove(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + type);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour) ((Behaviour)c).Sync();
            return c;
        }

        public T GetComponent<T>() => First(GetComponents<T>());
        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => First(GetComponentsInChildren<T>(includeInactive));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(GetComponents<T>());
                foreach (Transform child in tr.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>() => First(GetComponentsInParent<T>());
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            for (Transform t = tr; t != null; t = t.parentTr)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        static T First<T>(T[] found) => found.Length > 0 ? found[0] : default(T);

        // Active objects only: a name, "/name" for a root, or a path "a/b/c" starting at a root object.
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy || go.objName != parts[0]) continue;
                bool root = go.tr.parentTr == null;
                if (parts.Length == 1) { if (root || path == name) return go; continue; }
                Transform t = root ? go.tr.Find(path.Substring(parts[0].Length + 1)) : null;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
