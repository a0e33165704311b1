// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour (the scripts' base, with
// coroutines), and the yield instructions a coroutine waits on.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        /// <summary>Unity 4's shortcut to the object's Rigidbody2D.</summary>
        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        /// <summary>Unity 4's shortcut to the object's Renderer.</summary>
        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject.GetComponent<T>();
        }

        internal Component CloneComponent()
        {
            Component copy = (Component)MemberwiseClone();
            copy.m_Awoken = false;
            copy.m_Started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        /// <summary>A disabled behaviour gets no Start, Update or FixedUpdate.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy && this is MonoBehaviour)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; the engine resumes it each
        /// frame its wait is over, while this object lives and is active.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            Engine.s_Coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.s_Coroutines)
            {
                if (co.m_Owner == this)
                {
                    co.m_Done = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine once that many seconds of game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;
        internal bool m_Done;
        double m_WakeTime;
        int m_WakeFrame;
        Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal bool Ready
        {
            get
            {
                return Engine.s_Frame >= m_WakeFrame && Engine.s_Time >= m_WakeTime - 1e-6
                    && (m_WaitFor == null || m_WaitFor.m_Done);
            }
        }

        internal void Resume()
        {
            if (!m_Routine.MoveNext())
            {
                m_Done = true;
                return;
            }
            object wait = m_Routine.Current;
            m_WaitFor = wait as Coroutine;
            m_WakeFrame = Engine.s_Frame + 1;
            m_WakeTime = wait is WaitForSeconds ? Engine.s_Time + ((WaitForSeconds)wait).m_Seconds : 0;
        }
    }
}
