/*
 * Plays rubber_ball or kick_ball through App.MgrAudio.MultPlay when either method is called.
 */
using UnityEngine;

public class PlayBallAudio : MonoBehaviour {

    void ReceivedBallAudio()
    {
        App.MgrAudio.MultPlay( "rubber_ball", 1f, 1f );
    }

    void BallFlyAudio()
    {
        App.MgrAudio.MultPlay( "kick_ball", 1f, 1f );
    }
 
}
