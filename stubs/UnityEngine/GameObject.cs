// Stand-in for Unity's engine (UnityEngine.GameObject): a named, tagged object that holds
// components, is active or not, and passes messages to its scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_KeepOnLoad;
        internal bool m_IsAsset;
        bool m_ActiveSelf = true;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity's tag setter throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            AddComponentInternal(typeof(Transform));
            if (!isAsset)
            {
                Engine.s_Objects.Add(this);
            }
        }

        /// <summary>This object itself, as Unity 4's GameObject.gameObject gives it.</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        /// <summary>Unity 4's shortcut to the object's Renderer.</summary>
        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        /// <summary>Unity 4's shortcut to the object's Rigidbody2D.</summary>
        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Activating runs Awake (the first time) and OnEnable on the scripts of every object
        /// that becomes active; deactivating runs OnDisable and ends their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != was)
            {
                Engine.HierarchyActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = AddComponentInternal(typeof(T));
            if (activeInHierarchy)
            {
                Engine.Activate(c);
            }
            return (T)c;
        }

        Component AddComponentInternal(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The object's components of type T, in the order they were added.</summary>
        public T[] GetComponents<T>() where T : Component
        {
            return m_Components.FindAll(c => !c.m_Destroyed && c is T).ConvertAll(c => (T)c).ToArray();
        }

        /// <summary>Calls the method of that name, whatever its access, on each script of this
        /// object; an object with no receiver is no error, an inactive object gets nothing.</summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, true);
        }

        void SendMessage(string methodName, object value, bool hasValue)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // No receiver means silence here, while Unity's SendMessage by default logs an error
            // when no script has the method.
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    Engine.Call(c, methodName, value, hasValue);
                }
            }
        }

        /// <summary>The first active object with that tag.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here, unlike Unity, which throws.
            return FindActive(go => go.tag == tag);
        }

        /// <summary>The first active object with that name.</summary>
        public static GameObject Find(string name)
        {
            return FindActive(go => go.name == name);
        }

        static GameObject FindActive(Predicate<GameObject> match)
        {
            return Engine.s_Objects.Find(go => match(go) && go.activeInHierarchy && !go.m_Destroyed);
        }

        /// <summary>Copies the tree under original into the scene; fields of the copied components
        /// that point into the original tree point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(original, null, map);
            foreach (Object copy in map.Values)
            {
                if (copy is Component && !(copy is Transform))
                {
                    Remap((Component)copy, map);
                }
            }
            if (root.activeInHierarchy)
            {
                Engine.HierarchyActiveChanged(root, true);
            }
            return root;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // Every copy keeps the original's name here, while Unity's Instantiate appends
            // "(Clone)" to the name of the root copy.
            GameObject copy = new GameObject(original.name);
            copy.m_ActiveSelf = false;
            copy.tag = original.tag;
            map[original] = copy;
            Transform from = original.transform, to = copy.transform;
            map[from] = to;
            to.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(to);
            }
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            for (int i = 1; i < original.m_Components.Count; i++)
            {
                Component c = original.m_Components[i].CloneComponent();
                c.m_GameObject = copy;
                copy.m_Components.Add(c);
                map[original.m_Components[i]] = c;
            }
            foreach (Transform child in from.m_Children.ToArray())
            {
                CloneTree(child.gameObject, to, map);
            }
            copy.m_ActiveSelf = original.m_ActiveSelf;
            return copy;
        }

        static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(copy);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        f.SetValue(copy, mapped);
                    }
                    else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            object item = array.GetValue(i);
                            if (item != null && map.TryGetValue((Object)item, out mapped))
                            {
                                array.SetValue(mapped, i);
                            }
                        }
                        f.SetValue(copy, array);
                    }
                }
            }
        }
    }
}
