// Stand-in for Unity's engine: AudioSource and AudioClip. No sound is output; a source keeps its
// clip's time as game time passes, and the host sees each start and stop through Engine.Sounded.

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float m_Length;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length
        {
            get { return m_Length; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>The playback position in the clip, in seconds.</summary>
        public float time;
        bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            time = 0f;
            m_Playing = true;
            Engine.OnSounded(this, true);
        }

        public void Stop()
        {
            if (m_Playing)
            {
                m_Playing = false;
                Engine.OnSounded(this, false);
            }
        }

        /// <summary>Moves the clip on by dt of game time; a clip that is not looped stops at its end.</summary>
        internal void Advance(float dt)
        {
            if (!m_Playing || clip == null)
            {
                return;
            }
            time += dt * pitch;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
