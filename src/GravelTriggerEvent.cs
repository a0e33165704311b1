/*
 * Sits on one bridge stone and starts the collapse when the player's foot enters its trigger. A
 * walking player turns off every stone's collider, starts the bridge-wide in-turn drop once, and
 * frees this stone's child stones after 0.5 s. A player whose drag has just ended instead makes
 * the bridge fall outward from this stone's _Index and frees the child stones at once. Start
 * caches the child poses that RestChildTranform restores when the bridge resets.
 */
using UnityEngine;
using System.Collections;

public class GravelTriggerEvent : MonoBehaviour {

    /// <summary>
    /// 底下小石頭
    /// </summary>
    public GameObject[] _ChildGravels;


    public GravelBridgeEvent _GravelBridgeEvent;

    /// <summary>
    /// SelectiveDrop uses it to index _Gravels, so it must match this stone's slot there.
    /// </summary>
    public int _Index;


    Player_Controller m_PlayerControl;


    //小石頭
    Vector3[] m_ChildGravelPos;
    Quaternion[] m_ChildGravelRot;

	// Use this for initialization
	void Start () {


        // Needs an object tagged Player with a Player_Controller when Start runs; its _State
        // decides which drop a foot contact starts.
        m_PlayerControl = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<Player_Controller>();

        m_ChildGravelPos = new Vector3[_ChildGravels.Length];
        m_ChildGravelRot = new Quaternion[_ChildGravels.Length];
        for ( int i = 0 ; i < _ChildGravels.Length ; i++ )
        {
            m_ChildGravelPos[i] = _ChildGravels[i].transform.localPosition;
            m_ChildGravelRot[i] = _ChildGravels[i].transform.localRotation;
        }

      
	}

    void OnTriggerEnter2D( Collider2D other )
    {

        //走路到中間
        if ( other.tag == "Player_Foot" && m_PlayerControl._State == Player_Controller.State.Walk )
        {
            
            //橋碰撞關閉
            for ( int i = 0 ; i < _GravelBridgeEvent._Gravels.Length ; i++ )
            {
                _GravelBridgeEvent._Gravels[i].GetComponent<Collider2D>().enabled = false;
            }

            // The bridge's _Index is shared by all stones, so only the first stone stepped on
            // starts DropInTurn until RestPos zeroes it.
            if ( _GravelBridgeEvent._Index == 0 )
            {

                _GravelBridgeEvent.DropInTurn();
                _GravelBridgeEvent._Index++;
            }

            ChildsDrop( 0.5f );
        }


         

        //拖拽到中間
        if ( other.tag == "Player_Foot" && m_PlayerControl._State == Player_Controller.State.DragEnd )
        {
            
         

            //橋碰撞關閉
            for ( int i = 0 ; i < _GravelBridgeEvent._Gravels.Length ; i++ )
            {
                _GravelBridgeEvent._Gravels[i].GetComponent<Collider2D>().enabled = false;
            }

            _GravelBridgeEvent.SelectiveDrop( _Index );

           

            foreach ( GameObject go in _ChildGravels )
            {
                go.rigidbody2D.isKinematic = false;
            }
           
        }

    }

    /// <summary>
    /// 小石頭掉落
    /// </summary>
    public void ChildsDrop ( float dtime )
    {
        foreach ( GameObject go in _ChildGravels )
        {
            StartCoroutine( IE_ChildsGravelsDrop( go, dtime ) );

           
        }
    }

    IEnumerator IE_ChildsGravelsDrop ( GameObject go, float dTime )
    {

        yield return new WaitForSeconds( dTime );
        go.rigidbody2D.isKinematic = false;

    }

    /// <summary>
    /// 重置底下石頭位置
    /// </summary>
    public void RestChildTranform()
    {
        // A drop still waiting would let the reset stones fall again.
        StopAllCoroutines();
        for ( int i = 0 ; i < _ChildGravels.Length ; i++ )
        {

            _ChildGravels[i].transform.localPosition = m_ChildGravelPos[i];

            _ChildGravels[i].transform.localRotation = m_ChildGravelRot[i];

            _ChildGravels[i].rigidbody2D.isKinematic = true;


        }

    }


}
