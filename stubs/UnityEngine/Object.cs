// Stand-in for Unity's UnityEngine.Object (the engine is not part of this project): names,
// Instantiate copying a GameObject tree, Destroy at the end of the frame, and a destroyed object
// that compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            T copy = (T)Clone(original, null);
            Transform t = TransformOf(copy);
            if (t != null) t.SetParent(parent, worldPositionStays);
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Clone(original, null);
            Transform t = TransformOf(copy);
            if (t != null)
            {
                t.SetParent(parent, false);
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }
        public static Object Instantiate(Object original) { return Clone(original, null); }

        static Transform TransformOf(Object o)
        {
            if (o is GameObject go) return go.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return go.CloneTree(parent);
            if (original is Component c)
            {
                GameObject copy = c.gameObject.CloneTree(parent);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            Object o = (Object)original.MemberwiseClone();
            o.id = ++nextId;
            o.name = original.name + "(Clone)";
            return o;
        }

        internal static readonly List<Object> pendingDestroy = new List<Object>();

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) { EngineLoop.Schedule(Time.time + t, () => Destroy(obj)); return; }
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = TransformOf(target);
            // A child object marks its whole root as kept in this stub, unlike Unity, where
            // DontDestroyOnLoad only works on root objects and logs a warning for a child.
            if (t != null) t.root.gameObject.keepOnLoad = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj)) return;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform component and logs an error.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform tr) tr.gameObject.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        internal static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.AllActive())
                foreach (Component c in go.components)
                    if (c is T t) return t;
            return null;
        }
    }
}
