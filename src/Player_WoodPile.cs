/*
 * Runs a one-time wood pile sequence that resets when the pile leaves view. While the player's
 * foot is inside _Trigger under player control the button fades in; a click, or the player body on
 * the button after a drag ends, hands control to the system and calls OnClickButtonEvent. That
 * method starts at once or sets m_Open so FixedUpdate walks the player to _StartTr.
 * IE_PlayAnimation then loads the wood pile animation, hides the player and both pile states and
 * pans the camera to _EndTr; IE_UnloadAni later places the player there, shows the end state,
 * deactivates the button and returns control.
 */
using UnityEngine;
using System.Collections;

public class Player_WoodPile : MonoBehaviour {

    public GameObject _Button;
    public GameObject _WoodPileParent;
    public GameObject _WoodStartState;
    public GameObject _WoodEndState;
    public GameObject _Trigger;
    public GameObject _Visible;
    /// <summary>
    /// _StartTr and _EndTr each supply both the position and the local rotation copied onto the
    /// player, at the start and at the end.
    /// </summary>
    public Transform _StartTr;
    public Transform _EndTr;

    private GameObject m_Player;
    private GameObject m_LoadWoodPile;
    private Animator m_LoadWoodPileAni;
    private Player_Controller m_PlayerControl;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private CameraFollow m_CameraFollow;

    private bool m_Open;
    /// <summary>
    /// Cleared by the drag-end path and set again in IE_UnloadAni, so button contact cannot restart
    /// a running sequence.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    private float m_MinDis = 0.2F;

    void Start()
    {
        Init();

        // Going off-screen restores the start state and reactivates the button, but its collider
        // stays disabled until the foot enters _Trigger again.
        VisibleEvent.Get(_Visible).Event_BecameInvisible += delegate() {
            _WoodEndState.SetActive(false);
            _WoodStartState.SetActive(true);
            _Button.SetActive(true);
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
        {
            // Fires on every physics step the foot stays inside, but acts only under player
            // control.
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1f);
            }
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0f);
            }
        };

        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable)
            {
                if (m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    //宣告被動觸發
                    m_OpenPassiveTrigger = false;
                    // Control passes to the system before the one-second wait, so no click or
                    // foot-trigger handler acts meanwhile.
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };

        UIEventListener.Get(_Button).onClick += delegate(GameObject go)
        {
           // Unlike the springboard, clicks are gated only on _Disable and the control mode, not on
           // the state, so a click during the drop's one-second wait starts nothing more.
           if (!m_PlayerControl._Disable && m_PlayerControl._ControlMode != Player_Controller.ControlMode.SystemControl)
            {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking", false, 1f, 1f);
            }
        };
    }

    //初始化
    private void Init()
    {
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        // Only the start state is visible at first; the end state appears after the animation.
        _WoodEndState.SetActive(false);
    }

    //玩家前進到木柴邊緣
    void FixedUpdate()
    {
        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;
            // Single target: once within m_MinDis of _StartTr the player is snapped to it, stopped
            // and given x scale -1, and m_Open is cleared so the coroutine starts once.
            float dis = Vector3.Distance(m_Player.transform.position, _StartTr.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartTr.position;
                m_Player.transform.localRotation = _StartTr.localRotation;
                m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
                StartCoroutine(IE_PlayAnimation());
                m_Open = false;
            }
        }
    }

    //按鈕觸發
    private void OnClickButtonEvent()
    {
        //隱藏按鈕
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        //玩家為系統控制，無法控制
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        //玩家前進
        float dis = Vector3.Distance(m_Player.transform.position, _StartTr.position);

        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.position = _StartTr.position;
            m_Player.transform.localRotation = _StartTr.localRotation;
            m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
            StartCoroutine(IE_PlayAnimation());
        }
        else
        {
            // Direction toward _StartTr: a player at x 6 with the start at x 2 is to its right and
            // walks left.
            if (m_Player.transform.position.x > _StartTr.position.x)
            {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else
            {
                m_PlayerControl._Left = false;
                m_PlayerControl._Right = true;
            }

            //玩家開始前進
            m_Open = true;
        }
    }

    //IE:玩家前進後，木柴CD動作
    private IEnumerator IE_PlayAnimation()
    {
        // Half a second after the player is in place, the animation prefab is requested with
        // _WoodPileParent.
        yield return new WaitForSeconds(0.5f);

        App.MgrPrefab.Create(_WoodPileParent, "Player_WoodPile Load", delegate(GameObject woodPile)
        {
            m_LoadWoodPile = woodPile;
            m_LoadWoodPileAni = m_LoadWoodPile.GetComponent<Animator>();

            m_LoadWoodPileAni.Play("Player_WoodPile");
            // Camera following is switched off so TweenPosition can pan the camera; IE_UnloadAni
            // switches it back on.
            m_CameraFollow._IsFollow = false;
            m_Player.SetActive(false);
            _WoodStartState.SetActive(false);
            _WoodEndState.SetActive(false);

            // Only x and y come from _EndTr; keeping the camera's own z means an end point at (10,
            // 2, 0) with the camera at z -10 gives a target of (10, 2, -10).
            Vector3 endPos = new Vector3(_EndTr.position.x,_EndTr.position.y,m_CameraFollow.transform.position.z);
            TweenPosition.Begin(m_CameraFollow.gameObject,0.5f,endPos);

            StartCoroutine(IE_UnloadAni());
        }, PrefabFrom.Auto);
    }

    //IE:木柴表演結束
    private IEnumerator IE_UnloadAni()
    {
            // Counted from the prefab's creation, so 2.2 s must cover the wood pile clip.
            yield return new WaitForSeconds(2.2f);
            
            m_Player.transform.position = _EndTr.position;
            m_Player.transform.localRotation = _EndTr.localRotation;
            m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
            // Deactivating the button blocks reuse until the visibility handler in Start
            // reactivates it.
            _Button.SetActive(false);
            m_Player.SetActive(true);
            _WoodEndState.SetActive(true);

            App.MgrPrefab.Unload(m_LoadWoodPile, 0f);

            m_CameraFollow._IsFollow = true;
            m_OpenPassiveTrigger = true;
            m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;
    }

    /// IE_玩家進來停止Drag
    IEnumerator IE_PlayerLoading()
    {
        // The passive path waits one second, then runs the same steps as a click.
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
}
