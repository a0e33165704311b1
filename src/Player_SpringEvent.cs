/*
 * An island bobs between local heights 8 and 10 on each physics step, and a button fades in while
 * the player's foot stays in the trigger zone under player control. Clicking that button while
 * standing or walking, or resting on it after a drag, hands control to the system. The island then
 * freezes at _IslandStopY and the player walks to whichever of the left or right marks is nearer.
 * FixedUpdate snaps the player onto that mark once they are close enough, and IE_ArriveTargetPos
 * then plays the spring prefab, hides the player and pans the camera to _EndTr. IE_Delaty puts the
 * player at _EndTr, restarts the island and returns control.
 */
using UnityEngine;
using System.Collections;

public class Player_SpringEvent : MonoBehaviour
{

    /// <summary>
    /// The moving platform; only its local y is changed by IslandMove, while IslandStop also resets
    /// its x and z to 0.
    /// </summary>
    public GameObject _Island;
    public GameObject _Button;
    public GameObject _Trigger;
    /// <summary>
    /// Landing point: the player is placed here, and the camera is panned here, after the spring
    /// animation.
    /// </summary>
    public Transform _EndTr;
    /// <summary>
    /// Boarding marks; the player walks to the nearer of _LeftTr and _RightTr before launch.
    /// </summary>
    public Transform _LeftTr;
    public Transform _RightTr;
    public Animator _ScenePlaySpringAni;


    /// <summary>
    /// The collider and scale tween are always switched together with the button's fade, so a
    /// hidden button cannot be clicked.
    /// </summary>
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;

    private GameObject m_Player;
    private GameObject m_LoadPlaySpring;
    private Animator m_LoadPlaySpringAni;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;

    /// <summary>
    /// m_Move gates all island motion; it is cleared by IslandStop and set again at the end of
    /// IE_Delaty.
    /// </summary>
    private bool m_Move;
    private bool m_Up;
    private bool m_Down;
    /// <summary>
    /// True while the player is walking toward a mark and FixedUpdate still has to detect arrival;
    /// m_Left or m_Right says which mark.
    /// </summary>
    private bool m_Open;
    private bool m_Left;
    private bool m_Right;

    /// <summary>
    /// Bounds compared against the island's local y to reverse direction.
    /// </summary>
    private float m_UpY = 10f;
    private float m_DownY = 8f;
    /// <summary>
    /// Init overwrites this with 0.3 before the first physics step.
    /// </summary>
    private float m_Speed = 0.2f;
    /// <summary>
    /// Arrival radius: within 0.2 units of a mark the player is snapped onto it exactly.
    /// </summary>
    private float m_MinDis = 0.2f;
    public float _IslandStopY = 8.31f;
    /// <summary>
    /// Cleared when the drag-landing path starts and only re-armed at the end of IE_Delaty, so one
    /// landing starts one sequence.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;

    void Start()
    {
        // Init must run first because every handler below uses the references it caches.
        Init();
        // A stay event rather than an enter event, so the button reappears once control returns to
        // the player while they are still inside the zone.
        Collider2DEvent.Get( _Trigger ).Event_TriggerStay2D += (GameObject go, Collider2D other) => 
        {
            if ( other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl )
            {
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin( _Button , 0.2f , 1f );
            }
        };
 
        Collider2DEvent.Get( _Trigger ).Event_TriggerExit2D += (GameObject go, Collider2D other) => 
        {
            if ( other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl )
            {
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin( _Button , 0.2f , 0f );
            }
        };

        // Passive path: the player resting on the button right after a drag starts the same
        // sequence as a click, after a one-second delay.
        Collider2DEvent.Get( _Button ).Event_TriggerStay2D += (GameObject go, Collider2D other) => 
        {
            if ( other.tag == "Player" && m_OpenPassiveTrigger == true && m_PlayerControl._Disable == false && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                // Cleared before the coroutine starts, because stay events repeat every physics
                // step and would otherwise start many coroutines.
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading());
            }
        };

        UIEventListener.Get( _Button ).onClick += delegate (GameObject go) 
        {
            // Clicks are ignored while the spring sequence owns the player.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
            {
                return;
            }
            if ( m_PlayerControl._State == Player_Controller.State.Stop ||  m_PlayerControl._State == Player_Controller.State.Walk)
            {
                
                OnClickButtonEvent();
                App.MgrAudio.Play( "touch_blinking", false, 1f, 1f );
            }
           
        };

    }

    private void Init()
    {
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_Player = GameObject.FindGameObjectWithTag( "Player" );
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();

        // The button starts inert; only the foot trigger enables it.
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;

        m_Up = true;
        m_Down = false;
        m_Move = true;

        // At 0.3 units per second, one full sweep from 8 to 10 takes about 6.7 s.
        m_Speed = 0.3f;
    }

    void FixedUpdate()
    {
        IslandMove();

        if( m_Open == true )
        {
            // The state is forced back to Walk on every step of the approach, so the player keeps
            // moving in the direction chosen in OnClickButtonEvent.
            m_PlayerControl._State = Player_Controller.State.Walk;

            if (m_Left == true)
            {
                float _dis = Vector3.Distance( m_Player.transform.position, _LeftTr.position);
                if( Mathf.Abs( _dis )< m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play( "Idle");
                    // The exact position and rotation are copied from the mark; the x scale is 1
                    // at the left mark and -1 at the right mark, which sets the facing.
                    m_Player.transform.position = _LeftTr.position;
                    m_Player.transform.localRotation = _LeftTr.localRotation;
                    m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                    // Clearing m_Open and the side flag ends the arrival check, so the coroutine
                    // starts only once.
                    StartCoroutine(IE_ArriveTargetPos(true));
                    m_Left = false;
                    m_Open = false;
                }
            }
            if (m_Right == true)
            {
                float _dis = Vector3.Distance( m_Player.transform.position, _RightTr.position);
                if( Mathf.Abs( _dis )< m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play( "Idle");
                    m_Player.transform.position = _RightTr.position;
                    m_Player.transform.localRotation = _RightTr.localRotation;
                    m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);

                    StartCoroutine(IE_ArriveTargetPos(false));
                    m_Right = false;
                    m_Open = false;
                }
            }
        }


    }

    private void OnClickButtonEvent()
    {
        
        // The island is parked first so the marks stay fixed while the player walks to them.
        IslandStop();
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin( _Button , 0.2f , 0f );

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float _dis_1 = Vector3.Distance( m_Player.transform.position, _LeftTr.position);
        float _dis_2 = Vector3.Distance( m_Player.transform.position, _RightTr.position);

        // The nearer mark wins, and a tie goes to the right. For example, distances of 2 and 3
        // pick the left mark.
        if (Mathf.Abs(_dis_1) < Mathf.Abs(_dis_2) )
        {
            m_Left = true;
            // If the player is already within the arrival radius, the walk is skipped; m_Open
            // stays false and the launch starts at once.
            if( Mathf.Abs( _dis_1 )< m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play( "Idle");
                m_Player.transform.position = _LeftTr.position;
                m_Player.transform.localRotation = _LeftTr.localRotation;
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                StartCoroutine(IE_ArriveTargetPos(true));
                m_Left = false;
            }
            else
            {
                // A player to the right of the mark is sent left, and otherwise right.
                if( m_Player.transform.position.x > _LeftTr.position.x )
                {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else
                {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }
                m_Open = true;
            }

        }
        else
        {
            m_Right = true;
            if( Mathf.Abs( _dis_2 )< m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play( "Idle");
                m_Player.transform.position = _RightTr.position;
                m_Player.transform.localRotation = _RightTr.localRotation;
                m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);

                StartCoroutine(IE_ArriveTargetPos(false));
                m_Right = false;
            }
            else
            {
                if( m_Player.transform.position.x > _RightTr.position.x )
                {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else
                {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }
                m_Open = true;
            }
        }
    }

    /// <summary>
    /// Waits 0.2 s after arrival and then spawns the spring prefab; the scene work happens in the
    /// creation callback. The branches differ only in the prefab's x scale (-1 for left, 1 for
    /// right) and the side passed on.
    /// </summary>
    IEnumerator IE_ArriveTargetPos( bool left)
    {
        yield return new WaitForSeconds(0.2f);

        if( left == true)
        {
            App.MgrPrefab.Create( gameObject, "SpringEvent Load", ( GameObject playSpring) => 
            {
                m_LoadPlaySpring = playSpring;
                m_LoadPlaySpring.transform.localScale = new Vector3( -1f, 1f, 1f);
                m_LoadPlaySpringAni = m_LoadPlaySpring.GetComponent<Animator>();
                m_LoadPlaySpringAni.Play( "Player_SpringEvent");
                _ScenePlaySpringAni.Play( "Player_SpringEvent");
                
                // The real player is hidden while the prefab animates. Camera following is turned
                // off so the 1.5 s tween can carry the camera to _EndTr while it keeps its own z.
                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                Vector3 _pos = new Vector3(_EndTr.position.x, _EndTr.position.y , m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 1.5f, _pos, true);
                StartCoroutine(IE_Delaty(true));

            }, PrefabFrom.Auto);

        }
        else
        {
            App.MgrPrefab.Create( gameObject, "SpringEvent Load", ( GameObject playSpring) => 
            {
                m_LoadPlaySpring = playSpring;
                m_LoadPlaySpring.transform.localScale = new Vector3( 1f, 1f, 1f);
                m_LoadPlaySpringAni = m_LoadPlaySpring.GetComponent<Animator>();
                m_LoadPlaySpringAni.Play( "Player_SpringEvent");
                _ScenePlaySpringAni.Play( "Player_SpringEvent");

                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                Vector3 _pos = new Vector3(_EndTr.position.x, _EndTr.position.y , m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 1.5f, _pos, true);
                StartCoroutine(IE_Delaty(false));
                
            }, PrefabFrom.Auto);
        }
    }

    /// <summary>
    /// Counting from the callback: the boing plays at 0.5 s, the player reappears at _EndTr at 1.4
    /// s and the prefab is unloaded, and control returns at 1.6 s.
    /// </summary>
    IEnumerator IE_Delaty( bool left)
    {
        yield return new WaitForSeconds( 0.5f );
        App.MgrAudio.Play( "spring_boing", false, 1f, 1f );
        yield return new WaitForSeconds( 0.9f );
        m_Player.SetActive(true);
        m_Player.transform.position = _EndTr.position;
        m_Player.transform.localRotation = _EndTr.localRotation;
        App.MgrPrefab.Unload( m_LoadPlaySpring , 0f);
        if( left == true)
        {
            // The facing after landing matches the side the player launched from.
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        yield return new WaitForSeconds( 0.2f );
        // Everything taken away during the sequence is restored here: island motion, the passive
        // trigger, camera following and player control, with the player idle and without a walk
        // direction.
        m_Move = true;
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play( "Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;

    }

    /// <summary>
    /// Ping-pongs the island: it moves up until its local y passes 10, then down until it drops
    /// below 8. With a 0.02 s fixed step, each step moves it 0.3 × 0.02 = 0.006 units.
    /// </summary>
    private void IslandMove()
    {
        if ( m_Move == true)
        {
            if (m_Up == true)
            {
                _Island.transform.Translate( Vector3.up * m_Speed * Time.fixedDeltaTime );
                if (_Island.transform.localPosition.y > m_UpY)
                {
                    m_Up = false;
                    m_Down = true;
                }

            }
            // This is checked in the same step as the upward branch, so a reversal at the top
            // already moves the island down on that step.
            if (m_Down == true)
            {
                _Island.transform.Translate( -Vector3.up * m_Speed * Time.fixedDeltaTime );
                if (_Island.transform.localPosition.y < m_DownY)
                {
                    m_Up = true;
                    m_Down = false;
                }
            }
        }
    }

    /// <summary>
    /// Gives the player a one-second pause on the button before the automatic launch.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds( 1f );
        OnClickButtonEvent();
    }

    private void IslandStop()
    {
        m_Move = false;
        _Island.transform.localPosition = new Vector3(0f, _IslandStopY, 0f);
    }

}
