// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Instantiate, Destroy) and GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject is not null ? c.gameObject.name : objectName; }
            set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else objectName = value; }
        }

        // A destroyed object equals null, as in Unity.
        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other is null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation, true);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, default, default, false);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, default, default, false);
        }

        // The first active loaded component of type T, or null.
        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Engine.Objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null) return found;
            }
            return null;
        }

        // Deferred to the end of the current frame (Engine.Step).
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            // A child is not refused here and the root of its hierarchy is kept instead, while
            // Unity accepts only root objects and ignores a child with a warning.
            Transform root = go.transform;
            while (root.parentTransform is not null) root = root.parentTransform;
            root.gameObject.keepOnLoad = true;
        }

        // Deep clone of the hierarchy; references into the original hierarchy point to the clone's counterparts.
        static Object Clone(Object original, Vector3 position, Quaternion rotation, bool place)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // An Object that is neither a GameObject nor a Component is copied member by
                // member, so reference fields such as lists stay shared with the original, unlike
                // Unity, which copies through serialization.
                Object copy = (Object)original.MemberwiseClone();
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);

            root.transform.position = place ? position : source.transform.position;
            root.transform.rotation = place ? rotation : source.transform.rotation;
            if (root.activeInHierarchy) Engine.AwakeTree(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent is not null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // Every instance field declared below Component (engine bookkeeping lives in Object and Component).
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Private and non-serialized fields are copied as well, unlike Unity, where only
                // serialized fields carry over to the clone; only arrays and List<T> are
                // re-created, so dictionaries and other class instances stay shared by original
                // and clone.
                foreach (FieldInfo f in t.GetFields(flags))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Array array && array.Rank == 1)
            {
                var copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapOne(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType(), list.Count);
                foreach (object item in list) copy.Add(RemapOne(item, map));
                return copy;
            }
            return RemapOne(value, map);
        }

        static object RemapOne(object value, Dictionary<object, object> map)
        {
            if (value is Object o && map.TryGetValue(o, out object mapped)) return mapped;
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal bool active = true;
        internal bool keepOnLoad;
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            Engine.Register(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = ownTransform; t is not null; t = t.parentTransform)
                {
                    if (!t.gameObject.active) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            active = value;
            // Activation runs only Awake; OnEnable and OnDisable are not called as Unity calls
            // them.
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return ownTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return default;
        }

        // Unity: only active objects are searched, self first, then depth first.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in ownTransform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) CollectInChildren(list);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list)
        {
            if (!active) return;
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) list.Add(found);
            }
            foreach (Transform child in ownTransform.children) child.gameObject.CollectInChildren(list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t is not null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // Calls the parameterless method of that name on every MonoBehaviour of this object.
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) received |= Engine.Call(mb, methodName);
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Objects are matched by their whole name in creation order, children included, while
            // Unity reads a name containing '/' as a path.
            foreach (GameObject go in Engine.Objects)
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject go in Engine.Objects)
            {
                if (go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
