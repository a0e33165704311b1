/*
 * Pushes this object's rigidbody away from the tagged Player on entry, with a fixed sideways force
 * of 100.
 */
using UnityEngine;

public class CaneTriggerEvent : MonoBehaviour
{
    float m_Force = 100;
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            // A player x greater than this object's x means the player is to the right, so the
            // push goes toward -x.
            if (other.transform.position.x > transform.position.x)
                transform.rigidbody2D.AddForce(-Vector3.right * m_Force);
            else
                transform.rigidbody2D.AddForce(Vector3.right * m_Force);
        }
    }  
}
