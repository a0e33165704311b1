/*
 * Controls a bridge of stones that fall under the player and reset once the bridge leaves view.
 * Start records each stone's local position and rotation and its GravelTriggerEvent, and hooks
 * RestPos to _Visible going invisible. GravelTriggerEvent calls DropInTurn when the player walks
 * on, which drops the stones in array order. It calls SelectiveDrop when a drag ends over a stone,
 * which spreads the fall outward from that stone. A drop frees the stone's body and disables its
 * paired entry in _Colliders, and IE_Drop makes it kinematic again later. _Gravels, _Colliders and
 * the cached arrays must share indexes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 石頭橋梁事件
/// </summary>
public class GravelBridgeEvent : MonoBehaviour {

    /// <summary>
    /// 每個石頭
    /// </summary>
    public GameObject[] _Gravels;

    public Collider2D[] _Colliders;

    public GameObject _Visible;

    /// <summary>
    /// 石頭位置
    /// </summary>
    Vector3[] _GravelPos;
    /// <summary>
    /// 石頭旋轉角度
    /// </summary>
    Quaternion[] _GravelRots;

    /// <summary>
    /// Shared by every GravelTriggerEvent: the first walk-on sets it to 1, so DropInTurn starts
    /// only once until RestPos sets it back to 0.
    /// </summary>
    [HideInInspector]
    public int _Index;

    /// <summary>
    /// Number of outward steps IE_SelectiveDrop takes from the chosen stone.
    /// </summary>
    int m_Index;


    GravelTriggerEvent[] m_GravelTriggerEvents;

    void Start()
    {
        _GravelPos = new Vector3[_Gravels.Length];
        _GravelRots = new Quaternion[_Gravels.Length];
        m_GravelTriggerEvents = new GravelTriggerEvent[_Gravels.Length];
        for ( int i = 0 ; i < _Gravels.Length ; i++ )
        {
            _GravelPos[i] = _Gravels[i].transform.localPosition;
            _GravelRots[i] = _Gravels[i].transform.localRotation;

            m_GravelTriggerEvents[i] = _Gravels[i].GetComponent<GravelTriggerEvent>();
        }

        VisibleEvent.Get( _Visible ).Event_BecameInvisible += () =>
         {


             RestPos();


         };



    }

    /// <summary>
    /// 依序掉落
    /// </summary>
    public void DropInTurn()
    {
        StartCoroutine( IE_DropInTurn() );
    }

    /// <summary>
    /// 自行指定掉落
    /// </summary>
    public void SelectiveDrop ( int n )
    {
        StartCoroutine( IE_SelectiveDrop( n ) );
    }


    /// <summary>
    /// 依序掉落
    /// </summary>
    IEnumerator IE_DropInTurn()
    {
        yield return new WaitForSeconds( 0.5f );

        for ( int i = 0 ; i < _Gravels.Length ; i++ )
        {
            Vector3 pos = new Vector3( 0f, 0.1f, 0f );
            // Each stone dips 0.1 units, is freed 0.2 s later, and the next stone follows after
            // another 0.2 s, so stones start falling 0.4 s apart after the first 0.5 s wait.
            _Gravels[i].transform.localPosition -= pos;

            yield return new WaitForSeconds( 0.2f );
            _Gravels[i].rigidbody2D.isKinematic = false;

            _Colliders[i].enabled = false;

            yield return new WaitForSeconds( 0.2f );
            StartCoroutine( IE_Drop( i ) );
        }

    }

    /// <summary>
    /// 自行指定掉落
    /// </summary>
    IEnumerator IE_SelectiveDrop ( int m )
    {


        //速度調整
        yield return new WaitForSeconds( 0.1f );

        // The step count reaches the far end of a six-stone bridge. For m = 1 the count is 5, and
        // j from 0 to 4 drops stone 1, then stones 0 and 2, then 3, 4 and 5. Any m outside 0 to 5
        // keeps the previous count.
        if ( m == 0 || m == 5 )
        {
            m_Index = 6;
        }

        if ( m == 1 || m == 4 )
        {
            m_Index = 5;
        }

        if ( m == 2 || m == 3 )
        {
            m_Index = 4;
        }


        for ( int j = 0 ; j < m_Index ; j++ )
        {
            if ( m - j > -1 )
            {
                yield return new WaitForSeconds( 0.15f );
                _Gravels[m - j].rigidbody2D.isKinematic = false;
                _Colliders[m - j].enabled = false;
                m_GravelTriggerEvents[m - j].ChildsDrop( 0f);

                StartCoroutine( IE_Drop( m - j ) );
            }
            // j > 0 keeps stone m from being dropped twice, and the bound 6 limits the right side
            // to indexes 0 to 5.
            if ( j > 0 && m + j < 6 )
            {
                yield return new WaitForSeconds( 0.15f );
                _Gravels[m + j].rigidbody2D.isKinematic = false;
                _Colliders[m + j].enabled = false;
                m_GravelTriggerEvents[m + j].ChildsDrop( 0f );
                StartCoroutine( IE_Drop( m + j ) );
            }
        }


    }


    /// <summary>
    /// 依序掉落
    /// </summary>
    IEnumerator IE_Drop( int h )
    {
        yield return new WaitForSeconds( 0.2f );
        App.MgrAudio.MultPlay( "rock_crack", 1f, 1f );

        yield return new WaitForSeconds( 1.5f );
        // Freezes the stone 1.7 s after IE_Drop starts, wherever its fall has taken it.
        _Gravels[h].rigidbody2D.isKinematic = true;
        


    }



    /// <summary>
    /// 遠景的時候重製
    /// </summary>
    void RestPos()
    {

        //停止修正
        this.StopAllCoroutines();

        for ( int i = 0 ; i < _Gravels.Length ; i++ )
        {


            //石頭位置
            _Gravels[i].transform.localPosition = _GravelPos[i];
            _Gravels[i].transform.localRotation = _GravelRots[i];
            //開啟所有橋梁碰撞
            _Colliders[i].enabled = true;

            //開箱所有石頭碰撞
            _Gravels[i].GetComponent<Collider2D>().enabled = true;

            //所有石頭body關掉
            _Gravels[i].rigidbody2D.isKinematic = true;

            //重置小石頭位置
            m_GravelTriggerEvents[i].RestChildTranform();


        }

        //索引重製
        _Index = 0;


    }

}
