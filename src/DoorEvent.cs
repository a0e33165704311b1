/*
 * Fades this object to alpha 0.6 over 0.2 s while the tagged Player overlaps it, and back to full
 * alpha when the player leaves.
 */
using UnityEngine;

public class DoorEvent : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            TweenAlpha.Begin(gameObject, 0.2f, 0.6f);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            TweenAlpha.Begin(gameObject, 0.2f, 1f);
        }
    }
}
