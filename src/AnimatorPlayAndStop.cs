/*
 * The Animator is turned off at Start and then follows visibility events, so it runs only between
 * a BecameVisible and a BecameInvisible event.
 */
using UnityEngine;

public class AnimatorPlayAndStop : MonoBehaviour
{
    Animator m_Animator;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Animator.enabled = false;

        VisibleEvent.Get(gameObject).Event_BecameInvisible += delegate() {
            m_Animator.enabled = false;
        };
        VisibleEvent.Get(gameObject).Event_BecameVisible += delegate()
        {
            m_Animator.enabled = true;
        };
    }

}
