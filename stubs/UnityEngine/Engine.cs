// Stand-in for Unity's engine: its player loop (Awake, Start, FixedUpdate, the physics step, Update,
// coroutines, LateUpdate, visibility, destroys and level loads at the end of the frame), and the
// host's side of it: the fewest members a host needs to advance game time, build the level that
// loads, and see and hear what the game does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>A frame is one fixed step long, so FixedUpdate runs once a frame.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Object>> s_ToDestroy = new List<KeyValuePair<double, Object>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static double s_Time;
        internal static int s_Frame;
        internal static bool s_InFixedStep;
        internal static string s_LevelName = "";
        internal static string s_PendingLevel;

        /// <summary>Set by the host: builds the objects of the named level when it loads.</summary>
        public static Action<string> BuildLevel;

        /// <summary>An Animator was told to play a state.</summary>
        public static event Action<Animator, string> Played;

        /// <summary>An AudioSource started (true) or stopped (false).</summary>
        public static event Action<AudioSource, bool> Sounded;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            s_Frame++;
            s_Time = s_Frame * (double)FrameTime;
            RunStarts();
            s_InFixedStep = true;
            // FixedUpdate and the physics step run exactly once a frame here, because FrameTime
            // equals the fixed step. Unity runs them zero or more times a frame, depending on how
            // much time has passed.
            CallAll("FixedUpdate");
            Physics2D.Simulate(FrameTime);
            s_InFixedStep = false;
            RunStarts();
            CallAll("Update");
            foreach (AudioSource source in Behaviours<AudioSource>())
            {
                source.Advance(FrameTime);
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.m_Owner == null)
                {
                    co.m_Done = true;
                }
                if (!co.m_Done && co.Ready)
                {
                    co.Resume();
                }
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
            CallAll("LateUpdate");
            Renderer.UpdateVisibility();
            EndOfFrame();
        }

        /// <summary>Destroys every object, those kept across loads too, and sets game time back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            Physics2D.Reset();
            s_Time = 0;
            s_Frame = 0;
            s_LevelName = "";
            s_PendingLevel = null;
            BuildLevel = null;
            Played = null;
            Sounded = null;
        }

        internal static void OnPlayed(Animator animator, string state)
        {
            if (Played != null)
            {
                Played(animator, state);
            }
        }

        internal static void OnSounded(AudioSource source, bool started)
        {
            if (Sounded != null)
            {
                Sounded(source, started);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                s_ToDestroy.Add(new KeyValuePair<double, Object>(s_Time + t, obj));
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<double, Object> item in s_ToDestroy.ToArray())
            {
                if (item.Key <= s_Time + 1e-6)
                {
                    s_ToDestroy.Remove(item);
                    DestroyNow(item.Value);
                }
            }
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.transform.parent == null && !go.m_KeepOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                s_LevelName = level;
                if (BuildLevel != null)
                {
                    BuildLevel(level);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                for (int i = go.m_Components.Count - 1; i > 0; i--)
                {
                    DestroyNow(go.m_Components[i]);
                }
                Transform parent = go.transform.parent;
                if (parent != null)
                {
                    parent.m_Children.Remove(go.transform);
                }
                s_Objects.Remove(go);
                go.transform.m_Destroyed = true;
                go.m_Destroyed = true;
                return;
            }
            Component c = (Component)obj;
            if (c is MonoBehaviour && c.m_Awoken)
            {
                if (((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
                {
                    Call(c, "OnDisable", null, false);
                }
                Call(c, "OnDestroy", null, false);
            }
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        /// <summary>Runs Awake and OnEnable on the scripts of each object under go that became
        /// active, or OnDisable on those that became inactive, and ends their coroutines. The objects
        /// are those that changed when go did; one that a script changes meanwhile is left to its own
        /// SetActive.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            List<GameObject> changed = new List<GameObject>();
            Collect(go, changed);
            foreach (GameObject each in changed)
            {
                if (each.activeInHierarchy != active)
                {
                    continue;
                }
                foreach (Component c in each.m_Components.ToArray())
                {
                    if (c is Rigidbody2D)
                    {
                        // A body leaves the physics world with its object and comes back at rest.
                        ((Rigidbody2D)c).velocity = Vector2.zero;
                    }
                    if (active)
                    {
                        Activate(c);
                    }
                    else if (c is MonoBehaviour && c.m_Awoken && ((Behaviour)c).enabled)
                    {
                        Call(c, "OnDisable", null, false);
                        ((MonoBehaviour)c).StopAllCoroutines();
                    }
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> changed)
        {
            changed.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, changed);
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour)
                {
                    Call(c, "Awake", null, false);
                }
            }
            if (c is MonoBehaviour && ((Behaviour)c).enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy)
            {
                Call(c, "OnEnable", null, false);
            }
        }

        static List<T> Behaviours<T>() where T : Behaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    T b = c as T;
                    if (b != null && b.enabled && b.m_Awoken)
                    {
                        found.Add(b);
                    }
                }
            }
            return found;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours<MonoBehaviour>())
            {
                if (!b.m_Started)
                {
                    b.m_Started = true;
                    Call(b, "Start", null, false);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours<MonoBehaviour>())
            {
                if (b.m_Started && !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, message, null, false);
                }
            }
        }

        /// <summary>Calls the script's method of that name, whatever its access, base classes
        /// included; a method that returns an IEnumerator runs as a coroutine.</summary>
        internal static void Call(Component c, string name, object value, bool hasValue)
        {
            MethodInfo method = Find(c.GetType(), name);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { hasValue ? value : null };
            object result;
            try
            {
                result = method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a script leaves Step here and ends the frame. Unity
                // instead logs an exception from a script message and goes on calling the other
                // scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator)
            {
                ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (!s_Methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                s_Methods[key] = found;
            }
            return found;
        }
    }
}
