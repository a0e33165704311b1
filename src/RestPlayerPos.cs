/*
 * While the player's foot stays in this trigger and no drag is active, the player is set upright,
 * its rotation is locked and it is pushed up. Another push comes only after more than one second
 * of stay time. Entering sets the timer to 2 so the first push comes at once. Entering during a
 * drag makes that first push use the smaller multiplier.
 */
using UnityEngine;

public class RestPlayerPos : MonoBehaviour
{
    GameObject m_Player;
	float m_Temptime;
	int m_Index;
	float m_Force = 1.2f;
	bool m_IsChangeForce;

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Player_Foot")
		{
			m_Index++;
			m_Player = other.transform.parent.gameObject;

			UIDragObject dragObject = m_Player.GetComponent<UIDragObject>();

			if (dragObject._IsMove == false && m_Index > 0)
			{
				if (m_Temptime > 1f)
				{

					m_Player.transform.localRotation = Quaternion.Euler(0,0,0);
					m_Player.rigidbody2D.fixedAngle = true;

					if (m_IsChangeForce == true)
					{
						// The force is 1.2 × 20000 = 24000 once after a drag entry, and 1.2 ×
						// 100000 = 120000 otherwise.
						m_Player.rigidbody2D.AddForce(Vector3.up * m_Force * 20000.0f);
						m_IsChangeForce = false;
					}
					else
					{
						m_Player.rigidbody2D.AddForce(Vector3.up * m_Force * 100000.0f);
					}

					m_Index = 0;
					m_Temptime = 0f;
				}
				else
				{
					m_Temptime += Time.deltaTime;
				}

			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag == "Player_Foot")
        {
			m_Temptime = 2f;

            m_Player = other.transform.parent.gameObject;
			
			UIDragObject dragObject = m_Player.GetComponent<UIDragObject>();

            if (dragObject._IsMove == true)
            {
                m_IsChangeForce = true;
            }
        }
	}
}
