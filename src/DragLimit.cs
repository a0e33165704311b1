/*
 * Acts as a vertical drag boundary for the player and then hands the player back to physics. While
 * the foot collider is inside during a drag, a DownLimit zone blocks downward motion and an
 * UpLimit zone blocks upward motion: it flags the drag as limited and nudges the player back. When
 * no drag is active and the body is inside under player control, it turns on gravity and marks the
 * state DragEnd.
 */
using UnityEngine;


public class DragLimit : MonoBehaviour
{
	public enum Modle
	{
		UpLimit,
		DownLimit
	}

    public Modle _Modle = Modle.DownLimit;

    UIDragObject m_UIDragObject;
	Player_Controller m_PlayerControl;
	GameObject m_Player;

    void Start()
    {
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_UIDragObject = m_Player.GetComponent<UIDragObject>();

        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player_Foot")
        {
            if (m_UIDragObject._IsMove)
            {
                if (_Modle == Modle.DownLimit)
                {
                    // For example, a delta of (0.3, -0.5, 0) becomes (0.3, 0.01, 0) and is added
                    // to the position, so sideways motion goes on while the player is pushed up
                    // slightly.
                    if (m_UIDragObject._MoveDelta.y < 0)
                    {
                        m_UIDragObject._isLimit = true;
                        m_UIDragObject._MoveDelta.y = 0.01f;
                        m_Player.transform.position += m_UIDragObject._MoveDelta;
                    }
                    else
                    {
                        // Moving away from the limit clears the flag.
                        m_UIDragObject._isLimit = false;
                    }
                }

                if (_Modle == Modle.UpLimit)
                {
                    if (m_UIDragObject._MoveDelta.y > 0)
                    {
                        m_UIDragObject._isLimit = true;
                        m_UIDragObject._MoveDelta.y = -0.01f;
                        m_Player.transform.position += m_UIDragObject._MoveDelta;
                    }
                    else
                    {
                        m_UIDragObject._isLimit = false;
                    }
                }
            }
        }

        // This is checked for any collider in the zone, not just the foot.
        if (m_UIDragObject._IsMove == false)
        {
            if (other.tag == "Player")
            {
                if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
                {
                    m_Player.transform.localRotation = Quaternion.identity;
                    m_Player.rigidbody2D.fixedAngle = true;

                    m_Player.rigidbody2D.isKinematic = false;
                    m_Player.rigidbody2D.gravityScale = 3;   //--> 玩家放下 的时候  控制玩家下落

                    // Assumes the player has at least three Collider2D components, and makes each
                    // of the first three a trigger.
                    for (int i = 0; i < 3; i++) { m_Player.GetComponents<Collider2D>()[i].isTrigger = true; }

                    m_PlayerControl._State = Player_Controller.State.DragEnd;
                }
            }
        }
    }
}
