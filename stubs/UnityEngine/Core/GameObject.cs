// Stand-in for UnityEngine.GameObject (the engine can't be installed here): components, activation
// with its Awake/OnEnable/OnDisable messages, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();

        internal Transform m_transform;

        internal bool m_activeSelf = true;

        internal bool m_isAsset;

        internal bool m_dontDestroyOnLoad;

        internal string m_tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        private GameObject(bool bare)
        {
        }

        // A GameObject that is not yet in the scene (clones under construction, assets).
        internal static GameObject CreateBare(string name, bool rect)
        {
            GameObject go = new GameObject(true);
            go.name = name;
            go.m_transform = rect ? new RectTransform() : new Transform();
            go.m_transform.m_gameObject = go;
            go.m_components.Add(go.m_transform);
            return go;
        }

        // A loaded asset (a prefab from Resources): it lives outside the scene and gets no messages.
        internal static GameObject CreateAsset(string name)
        {
            GameObject go = CreateBare(name, false);
            go.m_isAsset = true;
            return go;
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted here, while Unity throws a UnityException when the tag is not
            // defined in its tag manager.
            set { m_tag = value; }
        }

        /// <summary>
        /// A tag that is not defined simply gives false here, while Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_isAsset || m_destroyed)
                {
                    return false;
                }
                Transform p = m_transform.m_parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal bool InScene
        {
            get { return !m_isAsset && Engine.IsRegistered(this); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after && InScene)
            {
                if (after)
                {
                    ActivateTree();
                }
                else
                {
                    DeactivateTree();
                }
            }
        }

        // Awake (once) and OnEnable for the components of every object of this subtree that is active.
        internal void ActivateTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_components.ToArray())
            {
                Engine.Activate(c);
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.gameObject.ActivateTree();
            }
        }

        internal void DeactivateTree()
        {
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    child.gameObject.DeactivateTree();
                }
            }
            foreach (Component c in m_components.ToArray())
            {
                Engine.Deactivate(c, true);
            }
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Any type that derives from UIBehaviour swaps the Transform for a RectTransform here;
            // Unity does this only through RequireComponent on types such as Graphic, so in Unity
            // an EventSystem, which is also a UIBehaviour, keeps a plain Transform.
            if (componentType == typeof(RectTransform) || IsUiType(componentType))
            {
                EnsureRectTransform();
                if (componentType == typeof(RectTransform))
                {
                    return m_transform;
                }
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
                {
                    AddComponent(rc.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (InScene)
            {
                Engine.Activate(c);
            }
            return c;
        }

        private static bool IsUiType(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.FullName == "UnityEngine.EventSystems.UIBehaviour")
                {
                    return true;
                }
            }
            return false;
        }

        private void EnsureRectTransform()
        {
            if (m_transform is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            m_transform.MoveTo(rt);
            m_components[m_components.IndexOf(m_transform)] = rt;
            m_transform = rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && c.IsAlive)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list, true, includeInactive);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list, true, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.gameObject.activeInHierarchy && InScene)
                {
                    continue;
                }
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        private static void Collect<T>(GameObject go, Type type, List<T> list, bool recurse, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.m_isAsset)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (type.IsInstanceOfType(c) && c.IsAlive)
                {
                    list.Add((T)(object)c);
                }
            }
            if (recurse)
            {
                foreach (Transform child in go.m_transform.m_children)
                {
                    Collect(child.gameObject, type, list, true, includeInactive);
                }
            }
        }

        // ---- Messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.IsAlive)
                {
                    received |= Engine.CallMessage(c, methodName, value, true);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- Finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (slash < 0)
                {
                    if (go.name == path && (!name.StartsWith("/") || go.transform.m_parent == null))
                    {
                        return go;
                    }
                }
                else if (go.name == first && go.transform.m_parent == null)
                {
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            if (slash >= 0 && !name.StartsWith("/"))
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.activeInHierarchy && go.name == first)
                    {
                        Transform t = go.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws a UnityException
        /// for a tag that is not defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.m_tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
