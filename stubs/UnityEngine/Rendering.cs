// Stand-in for Unity's engine: what is seen (Renderer, SpriteRenderer, Animator, Camera, Screen).
// Nothing is drawn; the host reads the states an Animator is told to play. A renderer is seen while
// its position lies in the main camera's view, and is told when that changes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        bool m_Visible;

        /// <summary>The renderer's position lies in the main camera's view.</summary>
        public bool isVisible
        {
            get { return m_Visible; }
        }

        /// <summary>After the frame's updates: each renderer whose being seen changed is set so, and
        /// its object gets OnBecameVisible or OnBecameInvisible. A renderer starts unseen.</summary>
        internal static void UpdateVisibility()
        {
            Camera camera = Camera.main;
            List<Renderer> changed = new List<Renderer>();
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                Renderer r = go.activeInHierarchy ? go.GetComponent<Renderer>() : null;
                if (r != null && r.m_Visible != (camera != null && camera.Sees(go.transform.position)))
                {
                    r.m_Visible = !r.m_Visible;
                    changed.Add(r);
                }
            }
            foreach (Renderer r in changed)
            {
                r.gameObject.SendMessage(r.m_Visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>How fast the states play; kept as state.</summary>
        public float speed = 1f;

        /// <summary>Plays the named state from its start; the host sees it through Engine.Played.</summary>
        public void Play(string stateName)
        {
            Engine.OnPlayed(this, stateName);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    /// <summary>An orthographic camera looking down z; its view is orthographicSize high on each side
    /// of its position and as wide as the screen's aspect makes it.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        internal bool Sees(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return System.Math.Abs(d.x) <= HalfWidth && System.Math.Abs(d.y) <= orthographicSize;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3((d.x / HalfWidth + 1f) * Screen.width / 2f, (d.y / orthographicSize + 1f) * Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x * 2f / Screen.width - 1f) * HalfWidth,
                c.y + (position.y * 2f / Screen.height - 1f) * orthographicSize, c.z + position.z);
        }
    }
}

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Writes the message to the console.</summary>
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
