// Stand-in for the Unity engine (UnityEngine): Object, the base of everything Unity manages (null rule, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal string objName = "";
        internal bool destroyed;

        // A component's name is its GameObject's.
        public string name { get => Named.objName; set => Named.objName = value; }
        Object Named => (Object)Owner ?? this;
        GameObject Owner => this is Component ? ((Component)this).gameObject : null;

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

        // Unity's null rule: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Deferred to the end of the running StandIn.Frame or message, immediate outside them.
        public static void Destroy(Object obj)
        {
            if (StandIn.inFrame) StandIn.pendingDestroy.Add(obj); else DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null) { go.transform.Attach(null); go.DestroyTree(); }
            else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
            else if (c != null) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? target.Owner;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Active objects and their components, enabled or not.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) found.Add((T)(Object)go);
                foreach (Component c in go.components) if (c is T) found.Add((T)(Object)c);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Only GameObjects and components can be copied here. For any other Object, Owner is null
        /// and CopyTree throws a NullReferenceException, while Unity also instantiates objects such
        /// as ScriptableObjects. Unity's overloads with a parent, position or rotation are absent.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        // Copies the stand-in's own state (what Unity serializes) from the original; each stand-in type adds its part.
        internal virtual void CopyFrom(Object source) { objName = source.objName; }

        // The copy's root is a root object at the original's world position and rotation.
        static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? original.Owner;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                pair.Value.CopyFrom(pair.Key);
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            }
            root.objName += "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            root.Sync();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.objName);
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        // The fields Unity serializes: public, not [NonSerialized] nor readonly, of a serializable type.
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            // Only public fields are copied; Unity also copies private fields marked
            // [SerializeField].
            for (Type t = type; t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && CanSerialize(f.FieldType))
                        f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static bool CanSerialize(Type t)
        {
            Type e = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && CanSerialize(e);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Classes of the engine assembly that are not Objects are not copied, so the clone
            // keeps what its constructor set; Unity copies its serializable ones, such as
            // AnimationCurve.
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
        }
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // References into the copied tree are remapped; arrays, lists and serializable classes are copied (up to depth 10).
        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth), i);
                return a;
            }
            if (v is IList)
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) list.Add(CopyValue(x, t.GetGenericArguments()[0], map, depth));
                return list;
            }
            // A null field of a serializable class stays null, and past depth 10 the copy shares
            // the original's object. Unity fills such a null with a new instance and serializes
            // nothing past that depth.
            if (v == null || v is string || t.IsValueType || depth >= 10) return v;
            Type type = v.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, type, map, depth + 1);
            return copy;
        }
    }
}
