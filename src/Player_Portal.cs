/*
 * Runs a portal-and-lift ride for the player. Standing in `_Trigger` shows a button; a click, or
 * dropping a dragged player onto the button, takes control away from the player. If the player is
 * not yet at `_StartTr`, a walk direction is chosen and `FixedUpdate` keeps the player walking
 * until arrival. On arrival the player is hidden and a portal prefab animates in its place, while
 * the camera moves to `_EndTr`. `IE_LoadAnimation` then places the player at `_EndTr`, carries it
 * up and down with `_Lift`, and hands control back. `m_OpenPassiveTrigger` and the controller's
 * `SystemControl` mode stop a second run from starting mid-sequence.
 */
using System.Collections;
using UnityEngine;

public class Player_Portal : MonoBehaviour
{
    public GameObject _Button;

    public GameObject _PlayerParent;

    public GameObject _EnterPortalPr;

    public GameObject _Lift;

    public GameObject _Trigger;

    public Transform _StartTr;

    public Transform _EndTr;

    public Animator[] _DustAni;

    /// <summary>
    /// Both are disabled in `Init`, so the button can neither be clicked nor pulse until the
    /// player's foot is inside `_Trigger`.
    /// </summary>
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;

    private GameObject m_Player;
    private GameObject m_LoadPlayerEnterPortal;
    private Animator m_LoadPlayerEnterPortalAni;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;
    /// <summary>
    /// Set when the button is used while the player is away from `_StartTr`; `FixedUpdate` polls it
    /// each physics step and clears it on arrival.
    /// </summary>
    private bool m_Open;
    /// <summary>
    /// Cleared when the drag-drop path starts and set again only at the end of `IE_LoadAnimation`,
    /// so just one drop-started run can be pending at a time.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// Arrival radius in world units: a player 0.15 from `_StartTr` counts as arrived and is
    /// snapped onto it, while one 0.3 away is walked there first.
    /// </summary>
    private float m_MinDis = 0.2f;

    #region Initialize
    private void Start()
    {
        Init();
        // Stay fires on every step of overlap, so the button reappears as soon as control returns
        // to the player while the foot is still inside the zone.
        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot")
            {
                // While the sequence owns the player (`SystemControl`), the button is left as it
                // is.
                if (m_PlayerControl._ControlMode != Player_Controller.ControlMode.PlayerControl) return;
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1);
            }
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot")
            {
                if (m_PlayerControl._ControlMode != Player_Controller.ControlMode.PlayerControl) return;
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0);
            }
        };
        // A player dropped onto the button after a drag (state `DragEnd`, not disabled) starts the
        // same path as a click, after the one-second wait in `IE_PlayerLoading`.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player")
            {
                if (m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    // Clearing the flag first keeps the repeated stay events during that
                    // one-second wait from starting more coroutines.
                    m_OpenPassiveTrigger = false;
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };
        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;
            // Clicks count only when the player is stopped or walking, and are ignored while the
            // sequence runs.
            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
            {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking", false, 1, 1);
            }
        };
    }
    private void Init()
    {
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        // `Init` expects a `Player`-tagged object and a main camera carrying `CameraFollow`; the
        // lookups that follow would throw without them.
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
    }
    #endregion

    #region FixedUpdate
    private void FixedUpdate()
    {
        if (m_Open == true)
        {
            // Forcing `Walk` every step keeps the controller moving in the direction
            // `OnClickButtonEvent` chose until the player is within `m_MinDis`.
            m_PlayerControl._State = Player_Controller.State.Walk;
            float dis = Vector3.Distance(m_Player.transform.position, _StartTr.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_Player.transform.position = _StartTr.position;
                // An x scale of -1 sets a fixed facing; the portal prefab gets the same flip so
                // its animation lines up with the player.
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
                m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_LoadPlayerEnterPortal = Instantiate(_EnterPortalPr) as GameObject;
                m_LoadPlayerEnterPortal.transform.parent = _PlayerParent.transform;
                m_LoadPlayerEnterPortal.transform.localPosition = new Vector3(0, 0, 0);
                m_LoadPlayerEnterPortal.transform.localScale = new Vector3(-1, 1, 1);
                m_LoadPlayerEnterPortalAni = m_LoadPlayerEnterPortal.GetComponent<Animator>();
                m_LoadPlayerEnterPortalAni.Play("Player_EnterPortal");
                App.MgrAudio.Play("jump", false, 1, 1);
                // The real player is hidden so that only the instantiated enter-portal animation
                // is seen at that spot.
                m_Player.SetActive(false);
                // Following is switched off so the camera tween to `_EndTr` is not pulled back;
                // `IE_LoadAnimation` switches it on again.
                m_CameraFollow._IsFollow = false;
                Vector3 cameraPos = new Vector3(_EndTr.position.x, _EndTr.position.y, m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 0.6f, cameraPos);
                // Moves `_Lift` to (0,-5,0) over 0.6 s; `IE_LoadAnimation` later raises it to
                // (0,1.2,0) and then settles it at zero.
                TweenPosition.Begin(_Lift, 0.6f, new Vector3(0, -5f, 0));
                StartCoroutine(IE_LoadAnimation());
                // Clearing the flag ends the polling, so the arrival steps run once per
                // activation.
                m_Open = false;
            }
        }
    }
    #endregion

    #region Event
    /// <summary>
    /// Hides the button and takes control, then either starts the portal at once when the player is
    /// within range, or picks a walk direction and leaves arrival to `FixedUpdate`.
    /// </summary>
    void OnClickButtonEvent()
    {
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        float dis = Vector3.Distance(m_Player.transform.position, _StartTr.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_Player.transform.position = _StartTr.position;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
            m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_LoadPlayerEnterPortal = Instantiate(_EnterPortalPr) as GameObject;
            m_LoadPlayerEnterPortal.transform.parent = _PlayerParent.transform;
            m_LoadPlayerEnterPortal.transform.localPosition = new Vector3(0, 0, 0);
            m_LoadPlayerEnterPortal.transform.localScale = new Vector3(-1, 1, 1);
            m_LoadPlayerEnterPortalAni = m_LoadPlayerEnterPortal.GetComponent<Animator>();
            m_LoadPlayerEnterPortalAni.Play("Player_EnterPortal");
            App.MgrAudio.Play("jump", false, 1, 1);
            m_Player.SetActive(false);
            m_CameraFollow._IsFollow = false;
            Vector3 cameraPos = new Vector3(_EndTr.position.x, _EndTr.position.y, m_CameraFollow.transform.position.z);
            TweenPosition.Begin(m_CameraFollow.gameObject, 0.6f, cameraPos);
            TweenPosition.Begin(_Lift, 0.6f, new Vector3(0, -5f, 0));
            StartCoroutine(IE_LoadAnimation());
        }
        else
        {
            // Chooses the direction toward `_StartTr`: a player at x=3 with the start at x=1 walks
            // left.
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
            m_Open = true;
        }
    }
    #endregion

    #region Enumerator
    /// <summary>
    /// Timeline after arrival: at 0.8 s the player reappears at `_EndTr`, at 1.0 s it rises with
    /// the lift, at 2.1 s both sink, and at 2.5 s it lands with dust and control returns.
    /// </summary>
    IEnumerator IE_LoadAnimation()
    {
        yield return new WaitForSeconds(0.4F);
        App.MgrAudio.Play("protal_1", false, 1, 1);
        yield return new WaitForSeconds(0.4F);
        m_Player.transform.position = _EndTr.position;
        m_Player.transform.localScale = new Vector3(-1, 1, 1);
        // The sorting order is 30 during the ride and 50 afterwards, which changes how the player
        // layers against other sprites while on the lift.
        m_Player.GetComponent<SpriteRenderer>().sortingOrder = 30;
        m_Player.SetActive(true);
        // Kinematic mode keeps physics from acting on the player while the position tweens move
        // it.
        m_Player.GetComponent<Rigidbody2D>().isKinematic = true;
        m_CameraFollow._IsFollow = true;
        Destroy(m_LoadPlayerEnterPortal);
        yield return new WaitForSeconds(0.2F);
        TweenPosition.Begin(_Lift, 1f, new Vector3(0, 1.2f, 0), false);
        // The player's 6.2 rise equals the lift's move from y -5 to 1.2, and the later 1.2 drop
        // equals its move from 1.2 to 0, so the two travel together.
        Vector3 upPos = new Vector3(m_Player.transform.position.x, m_Player.transform.position.y + 6.2F, m_Player.transform.position.z);
        TweenPosition.Begin(m_Player, 1f, upPos);
        App.MgrAudio.Play("robot-movement", false, 1, 1);
        // The wait is 0.1 s longer than the 1 s rise, so the descent starts only after the rise
        // has finished.
        yield return new WaitForSeconds(1.1F);
        TweenPosition.Begin(_Lift, 0.4f, new Vector3(0, 0, 0), false);
        Vector3 downPos = new Vector3(m_Player.transform.position.x, m_Player.transform.position.y - 1.2F, m_Player.transform.position.z);
        TweenPosition.Begin(m_Player, 0.4f, downPos);
        yield return new WaitForSeconds(0.4F);
        App.MgrAudio.Play("falling-deflating-hit", false, 1, 1);
        foreach(Animator dust in _DustAni)
        { 
            dust.Play("Dust");
        }
        m_Player.GetComponent<SpriteRenderer>().sortingOrder = 50;
        m_Player.GetComponent<Rigidbody2D>().isKinematic = false;
        // Resetting the flag, mode and state re-arms the button and the drop path; clearing
        // `_Left` and `_Right` stops any leftover walking.
        m_OpenPassiveTrigger = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
    }
    /// <summary>
    /// Delays a drop-started activation by one second before running the click path.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
    #endregion
}
