/*
 * Runs a scripted springboard sequence for the player. The button fades in while the player's foot
 * is inside _Trigger under player control. A click while stopped or walking, or the player body
 * resting on the button after a drag ends, hands control to the system and calls
 * OnClickButtonEvent. That method picks the nearer start point and either starts at once or sets
 * m_Open so FixedUpdate walks the player there; IE_CreatTrampolineAni then swaps the player for a
 * loaded animation, and IE_UnloadTrampolineAni, after a fixed wait, puts it at the same side's end
 * point and returns control. Init must run before the handlers, which use its cached components.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Collections;

//尼斯湖 - 彈簧
public class Player_Trampoline : MonoBehaviour {

    public GameObject _Button;
    public GameObject _Trigger;
    public GameObject _Trampoline;
    public Transform _StartPosLeft;
    public Transform _StartPosRight;
    public Transform _EndPosLeft;
    public Transform _EndPosRight;

    private GameObject m_Player;
    private GameObject m_LoadTrampoline;
    private Animator m_LoadTrampolineAni;
    private ChangeSpriterLayer m_LoadChangeSpriter;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;

    private bool m_Open;
    private bool m_Left;
    private bool m_Right;
    /// <summary>
    /// Cleared when the drag-end path fires and set again only at the end of
    /// IE_UnloadTrampolineAni, so button contact cannot restart the sequence while it runs.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// Arrival radius in world units: a player closer than 0.2 to a start point counts as there.
    /// </summary>
    private float m_MinDis=0.2F;

    void Start()
    {
        Init();

        
        // A stay event rather than enter, so the button reappears after control returns if the
        // foot is still inside; it does nothing while the system has control.
        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button,0.2f,1f);
            }
        };

        // Exits during system control are ignored; by then OnClickButtonEvent has already hidden
        // the button.
        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0f);
            }
        };

        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable)
            {
                // Only a player whose drag has just ended starts the passive path; touching the
                // button while dragging does nothing.
                if (m_PlayerControl._State == Player_Controller.State.DragEnd) {
                    //宣告被動觸發
                    m_OpenPassiveTrigger = false;
                    // System control is set before the one-second wait, which blocks the click and
                    // foot-trigger handlers in the meantime.
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };

        UIEventListener.Get(_Button).onClick += delegate(GameObject go) {
            if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                // Clicks in other states, such as Drag or DragEnd, are ignored.
                if(m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
                {
                     OnClickButtonEvent();
                    App.MgrAudio.Play("touch_blinking", false, 1f, 1f);
                }
            }
        };
    }

    //初始化
    private void Init()
    {
        //玩家
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        // The button stays non-interactive until the foot first enters _Trigger.
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
    }

    //玩家前進到彈簧邊緣
    void FixedUpdate()
    {
        if (m_Open) {
            // While m_Open holds, Walk is set on every physics step until the player is within
            // m_MinDis of the chosen start point; it is then snapped onto it, stopped, given x
            // scale 1, and the animation is queued.
            m_PlayerControl._State = Player_Controller.State.Walk;
            if (m_Left) {
                float dis = Vector3.Distance(m_Player.transform.position, _StartPosLeft.position);
                if (Mathf.Abs(dis) < m_MinDis) {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _StartPosLeft.position;
                    m_Player.transform.localScale = new Vector3(1f,1f,1f);
                    StartCoroutine(IE_CreatTrampolineAni(true));
                    // Clearing m_Left and m_Open keeps FixedUpdate from queuing the coroutine
                    // again on the next step.
                    m_Left = false;
                    m_Open = false;
                }
            }
            if (m_Right) {
                float dis = Vector3.Distance(m_Player.transform.position, _StartPosRight.position);
                if (Mathf.Abs(dis) < m_MinDis) {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _StartPosRight.position;
                    // The right start uses x scale -1, mirroring the player relative to the left
                    // side.
                    m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
                    StartCoroutine(IE_CreatTrampolineAni(false));
                    m_Right = false;
                    m_Open = false;
                }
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
        float dis_L = Vector3.Distance(m_Player.transform.position, _StartPosLeft.position);
        float dis_R = Vector3.Distance(m_Player.transform.position, _StartPosRight.position);

        if (Mathf.Abs(dis_L) < Mathf.Abs(dis_R))
        {
            m_Left = true;
            // Already inside the radius: skip walking and start the animation at once, leaving
            // m_Open false.
            if (Mathf.Abs(dis_L) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartPosLeft.position;
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
                StartCoroutine(IE_CreatTrampolineAni(true));
            }
            else
            {
                // The player walks toward the start point: at x 4 with the start at x 1 it is to
                // the right, so _Left is set.
                if (m_Player.transform.position.x > _StartPosLeft.position.x)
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
        else {
            m_Right = true;
            if (Mathf.Abs(dis_R) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartPosRight.position;
                m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
                StartCoroutine(IE_CreatTrampolineAni(false));
            }
            else
            {
                if (m_Player.transform.position.x > _StartPosRight.position.x)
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
    }

    //IE:玩家前進後，彈簧CD動作
    private IEnumerator IE_CreatTrampolineAni(bool left)
    {
       // Short pause after the player is snapped into place, before the animation prefab is
       // requested.
       yield return new WaitForSeconds(0.2f);

       if (left)
       {
           // Everything in the callback runs only when the prefab arrives, so the unload timer
           // counts from creation, not from the button press.
           App.MgrPrefab.Create(gameObject, "LoadTrampoline_Left", delegate(GameObject trampoline)
           {
               m_LoadTrampoline = trampoline;
               m_LoadTrampoline.transform.localPosition = new Vector3(0f,0f,0f);
               // The left prefab is mirrored with x scale -1; the right one keeps 1.
               m_LoadTrampoline.transform.localScale = new Vector3(-1f,1f,1f);
               m_LoadTrampolineAni = m_LoadTrampoline.GetComponent<Animator>();
               m_LoadChangeSpriter = m_LoadTrampoline.GetComponent<ChangeSpriterLayer>();

               // The camera follows the player figure inside the loaded prefab while the real
               // player is deactivated below.
               m_CameraFollow._Target = m_LoadChangeSpriter._Player.transform;

               m_LoadTrampolineAni.Play("Player_TrampolineLeft");
               m_Player.SetActive(false);
               // The real player and the static springboard stay hidden until
               // IE_UnloadTrampolineAni reactivates both.
               _Trampoline.SetActive(false);
               StartCoroutine(IE_UnloadTrampolineAni(true));
           }, PrefabFrom.Auto);
       }
       else {
           
           App.MgrPrefab.Create(gameObject, "LoadTrampoline_Right", delegate(GameObject trampoline)
           {
               m_LoadTrampoline = trampoline;
               m_LoadTrampoline.transform.localPosition = new Vector3(0f, 0f, 0f);
               m_LoadTrampoline.transform.localScale = new Vector3(1f, 1f, 1f);
               m_LoadTrampolineAni = m_LoadTrampoline.GetComponent<Animator>();
               m_LoadChangeSpriter = m_LoadTrampoline.GetComponent<ChangeSpriterLayer>();

               m_CameraFollow._Target = m_LoadChangeSpriter._Player.transform;

               m_LoadTrampolineAni.Play("Player_TrampolineRight");
               m_Player.SetActive(false);
               _Trampoline.SetActive(false);
               StartCoroutine(IE_UnloadTrampolineAni(false));
           }, PrefabFrom.Auto);
       }
    }

    //IE:彈簧公告結束
    private IEnumerator IE_UnloadTrampolineAni(bool left)
    {
        if (left) {
            // Fixed waits, 2.9 s here and 3.6 s on the right, must cover the matching animation
            // clip or the player reappears before it ends.
            yield return new WaitForSeconds(2.9f);

            m_Player.transform.position = _EndPosLeft.position;
            // The player's rotation is reset to none.
            m_Player.transform.localRotation = Quaternion.identity;
            m_Player.transform.localScale = new Vector3(1f,1f,1f);
            m_Player.SetActive(true);

            _Trampoline.SetActive(true);
            m_CameraFollow._Target = m_Player.transform;

            // The loaded prefab is released only after the real player and springboard are active
            // again and the camera is back on the player.
            App.MgrPrefab.Unload(m_LoadTrampoline, 0f);

            // Re-arming the passive trigger and returning control, with the player stopped, idle
            // and both direction flags cleared, lets the foot-trigger handler show the button
            // again.
            m_OpenPassiveTrigger = true;
            m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;
        }
        else {
            yield return new WaitForSeconds(3.6f);

            m_Player.transform.position = _EndPosRight.position;
            m_Player.transform.localRotation = Quaternion.identity;
            m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
            m_Player.SetActive(true);
            _Trampoline.SetActive(true);
            m_CameraFollow._Target = m_Player.transform;
            // The right branch also sets _IsFollow to true; the left branch leaves it as it was.
            m_CameraFollow._IsFollow = true;

            App.MgrPrefab.Unload(m_LoadTrampoline, 0f);

            m_OpenPassiveTrigger = true;
            m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;
        }
    }

    /// IE_玩家進來停止Drag
    IEnumerator IE_PlayerLoading()
    {
        // After one second the passive path runs the same OnClickButtonEvent as a click, which
        // hides the button and picks a start point.
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
}
