/*
 * While the player's body stays in this trigger, a DragEnd state turns off the separate floor
 * collider, and any state except Drag sets the player's angular drag to 100. Leaving restores the
 * collider and sets the drag to 10.
 */
using UnityEngine;

public class Adjust : MonoBehaviour
{
    public Collider2D _FloorCollider;

    Player_Controller m_PlayerControl;
    
    void Start()
    {
        m_PlayerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Controller>();
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (m_PlayerControl._State == Player_Controller.State.DragEnd)
            { 
                _FloorCollider.enabled = false;             //-> 玩家落下时，关闭这个碰撞，不然落下特别重
                // Returning here keeps the drag at its current value on the DragEnd frame.
                return;
            }

            if (m_PlayerControl._State != Player_Controller.State.Drag)
            {
                other.rigidbody2D.angularDrag = 100;          // 只要是再进入到这个范围内，都会减慢物体的扭转
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // This runs on every Player exit, whether or not the collider was turned off.
            _FloorCollider.enabled = true;

            other.rigidbody2D.angularDrag = 10;
        }
    }
}
