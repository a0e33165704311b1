/*
 * Changes this object's sprite sorting order to 35 or 40 and plays the snoring clip once without
 * looping.
 */
using UnityEngine;

public class SleepEvent : MonoBehaviour {


    private void ChangeSprite35()
    {
        // The renderer is looked up on every call rather than cached.
        GetComponent<SpriteRenderer>().sortingOrder = 35;
    }

    private void ChangeSprite40()
    {
        GetComponent<SpriteRenderer>().sortingOrder = 40;

    }

    private void SleepAudio()
    {
        App.MgrAudio.Play( "snoring_loop", false, 1f, 1f);
    }

}
