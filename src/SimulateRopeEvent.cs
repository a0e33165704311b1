/*
 * Moves _Leaves between _StartPos and _EnterPos over one second while turning both gears. Two
 * triggers show or hide sprites tagged False_Leaves as they pass, depending on the current
 * direction.
 */
using UnityEngine;

public class SimulateRopeEvent : MonoBehaviour {

    public Vector3 _StartPos;
    public Vector3 _EnterPos;
    public GameObject _Leaves;

    public GameObject _LeftTrigger;
    public GameObject _RightTrigger;
    public GameObject _LeftGear;
    public GameObject _RightGear;

    /// <summary>
    /// Direction of the last lift; it decides whether each trigger hides or shows a leaf.
    /// </summary>
    private bool m_isUp;
    private float m_MoveTime = 1f;

	void Start()
	{
        // Going up, the left trigger hides leaves and the right trigger shows them; going down,
        // the roles are swapped.
        Collider2DEvent.Get( _LeftTrigger ).Event_TriggerEnter2D += (GameObject go, Collider2D other) => 
        {
            if( other.tag == "False_Leaves")
            {
                if ( m_isUp == true)
                {
                    other.GetComponent<SpriteRenderer>().enabled = false;
                }
                else
                {
                    other.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
        };

        Collider2DEvent.Get( _RightTrigger ).Event_TriggerEnter2D += (GameObject go, Collider2D other) => 
        {
            if( other.tag == "False_Leaves")
            {
                if ( m_isUp == true)
                {
                    other.GetComponent<SpriteRenderer>().enabled = true;
                }
                else
                {
                    other.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        };
	}


    public void LiftUp()
    {
        m_isUp = true;
        // The last argument is false, so _StartPos and _EnterPos are local positions.
        TweenPosition.Begin( _Leaves , m_MoveTime , _EnterPos , false );
        TweenRotation.Begin( _LeftGear , m_MoveTime , new Quaternion( 0f , 0f , 720f , 0f ));
        TweenRotation.Begin( _RightGear , m_MoveTime , new Quaternion( 0f , 0f , 720f , 0f ));
    }

    public void LiftDown()
    {
        m_isUp = false;
        TweenPosition.Begin( _Leaves , m_MoveTime , _StartPos , false );
        // Lowering returns both gears to their starting rotation.
        TweenRotation.Begin( _LeftGear , m_MoveTime , Quaternion.identity);
        TweenRotation.Begin( _RightGear , m_MoveTime , Quaternion.identity);

    }
}
