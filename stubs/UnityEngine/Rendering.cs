// Stand-in for Unity's engine: what is seen (Renderer, SpriteRenderer, Animator, Camera, Screen).
// Nothing is drawn; the host reads the states an Animator is told to play.

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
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
