// Stand-in for Unity's UnityEngine.GameObject (the engine is not part of this project): a real
// hierarchy with active state, tags and components. A placeholder (art the project does not hold)
// answers GetComponent<T> of a component it lacks by adding T, and Find of a child path with a
// placeholder child, so that screens open on the hierarchy their own code looks up.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfState = true;
        internal bool keepOnLoad;
        internal bool placeholder;
        internal bool isAsset;
        RectTransform m_Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_Transform = new RectTransform();
            m_Transform.owner = this;
            components.Add(m_Transform);
            if (!asset) all.Add(this);
        }

        /// <summary>A blank placeholder asset (a prefab the project does not hold), named for what was asked.</summary>
        public static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name, true);
            go.placeholder = true;
            Prefabs.AddLists(go);
            return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfState; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfState) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public bool isStatic { get; set; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfState == value) return;
            List<Behaviour> before = Lifecycle.Snapshot(this);
            activeSelfState = value;
            Lifecycle.Refresh(before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Lifecycle.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !destroyed)
                return AddComponent(type);
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            if (found.Length == 0 && placeholder) return GetComponent<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeSelfState) return;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in go.m_Transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            // The parent chain is walked without checking active state, so a component on an
            // inactive object is returned; Unity's GetComponentInParent without includeInactive
            // returns components only from active objects.
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in m_Transform.children.ToArray())
                foreach (GameObject go in child.gameObject.SelfAndDescendants()) yield return go;
        }

        internal static List<GameObject> AllActive()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in all.ToArray())
                if (go.activeInHierarchy) list.Add(go);
            return list;
        }

        /// <summary>Finds an active object by name, or by a path from a root ("a/b/c").</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject go in AllActive())
            {
                if (slash < 0)
                {
                    if (go.name == path) return go;
                }
                else if (go.m_Transform.parent == null && go.name == path.Substring(0, slash))
                {
                    Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag no object carries gives an empty array here, and so null from
            // FindGameObjectWithTag and FindWithTag, even when the tag was never defined; Unity
            // throws a UnityException for a tag that is not defined in its tag manager.
            return AllActive().FindAll(go => go.tag == tag).ToArray();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) Lifecycle.Removed(b);
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            List<GameObject> tree = new List<GameObject>(SelfAndDescendants());
            foreach (GameObject go in tree)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) Lifecycle.Removed(b);
            m_Transform.SetParent(null, false);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                all.Remove(go);
            }
        }

        /// <summary>Copies this object, its children and their components, as Instantiate does.</summary>
        internal GameObject CloneTree(Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(map);
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) copy.m_Transform.SetParent(parent, false);
            foreach (GameObject go in copy.SelfAndDescendants())
                foreach (Component c in go.components.ToArray()) Lifecycle.Added(c);
            return copy;
        }

        GameObject CopyObjects(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, false);
            copy.activeSelfState = activeSelfState;
            copy.placeholder = placeholder;
            copy.layer = layer;
            copy.tag = tag;
            m_Transform.CopyTo(copy.m_Transform);
            map[this] = copy;
            map[m_Transform] = copy.m_Transform;
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in m_Transform.children)
            {
                GameObject cg = child.gameObject.CopyObjects(map);
                cg.m_Transform.parentTransform = copy.m_Transform;
                copy.m_Transform.children.Add(cg.m_Transform);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    // Among the fields copied, a field of game code holding a reference that is
                    // not an engine object, a string or a list (an instance of a [Serializable]
                    // class, for one) is handed to the clone as the same instance it has in the
                    // original; Unity's Instantiate gives the clone its own deserialized copy of
                    // such a field.
                    bool plain = f.FieldType.IsValueType || value is string || value is Object || value is System.Collections.IList;
                    if (plain) f.SetValue(to, Remap(value, map));
                    else if (!engineType) f.SetValue(to, value);
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is System.Collections.IList list && value.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
