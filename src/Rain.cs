/*
 * Fades a looping rain sound in while _Visible is on screen and fades it out after it leaves. The
 * volume moves by fixedDeltaTime on each physics step, so a full fade takes about one second.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

    public GameObject _Visible;

    private bool m_Raining;
    private bool m_Sunny;
    /// <summary>
    /// m_Volume is the running, unclamped ramp; m_CurrentVolume is its 0–1 clamp, which is applied
    /// to the audio.
    /// </summary>
    private float m_Volume = 0.2f;
    private float m_CurrentVolume = 0.2f;

    void Start()
    {
        VisibleEvent.Get( _Visible ).Event_BecameInvisible += delegate ()
        {
            m_Sunny = true;
            m_Raining = false;
        };

        VisibleEvent.Get( _Visible ).Event_BecameVisible += delegate ()
        {
            m_Raining = true;
            m_Sunny = false;
        };
    }

    void FixedUpdate()
    {
        if (m_Raining == true)
        {
            m_Volume += Time.fixedDeltaTime;
            m_CurrentVolume = Mathf.Clamp( m_Volume, 0f, 1f);
            // Once full volume is reached both flags are cleared, so the ramp stops and the loop
            // keeps playing at 1.
            if (m_CurrentVolume >= 1f)
            {
                m_Volume = 1f;
                m_CurrentVolume = 1f;
                m_Raining = false;
                m_Sunny = false;
            } 
            // Play is called on every step and the returned source's volume is updated each time.
            App.MgrAudio.Play( "rain_loop", true, 1f, 1f ).volume = m_CurrentVolume;
        }
        if (m_Sunny == true)
        {
            if( App.MgrAudio.IsPlaying("rain_loop"))
            {
                App.MgrAudio.Play( "rain_loop", true, 1f, 1f ).volume = m_CurrentVolume;

                m_Volume -= Time.fixedDeltaTime;
                m_CurrentVolume = Mathf.Clamp( m_Volume, 0f, 1f);

                // The loop is stopped at 0.1 instead of 0. Starting from full, this takes about
                // 0.9 s of fading.
                if( m_CurrentVolume <= 0.1)
                {
                    m_Volume = 0f;
                    m_CurrentVolume = 0f;
                    App.MgrAudio.Stop( "rain_loop" );
                    m_Sunny = false;
                    m_Raining = false;
                }
            }
        }
    }



}
