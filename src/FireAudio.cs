/*
 * Plays fire sounds only while the _Visible object is on screen. Start subscribes to its
 * visibility events: leaving view stops fire_b_loop if it is playing and clears _isVisible, and
 * entering view sets it again. Each Fire method checks that flag before playing a one-shot clip or
 * the loop.
 */
using UnityEngine;

public class FireAudio : MonoBehaviour {

    public GameObject _Visible;

    bool _isVisible;

	void Start ()
    {
        VisibleEvent.Get( _Visible ).Event_BecameInvisible += () =>
          {
              if ( App.MgrAudio.IsPlaying( "fire_b_loop" ) )
              {
                  App.MgrAudio.Stop( "fire_b_loop" );
              }
              _isVisible = false;
          };

        VisibleEvent.Get( _Visible ).Event_BecameVisible += () =>
         {

             _isVisible = true;

         };



	}



    void FireIdle()
    {
        if ( _isVisible == true )
        {
            // Same loop as FireBigIdle, but the returned object's volume is set to 0.3 instead of
            // 1.
            App.MgrAudio.Play( "fire_b_loop", true, 1f, 1f ).volume = 0.3f;
        }

    }

    void FireUp()
    {
        if ( _isVisible == true )
        {
            App.MgrAudio.Play( "fire_a", false, 1f, 1f );
        }
        
    }

    void FireDown()
    {
        if ( _isVisible == true )
        {
            App.MgrAudio.Play( "fire_c", false, 1f, 1f );
        }
    }

    void FireBigIdle()
    {

        if ( _isVisible == true )
        {
            App.MgrAudio.Play( "fire_b_loop", true, 1f, 1f ).volume = 1f;
        }

    }

}
