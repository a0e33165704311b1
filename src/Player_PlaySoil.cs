/*
 * Runs a scripted soil-passage sequence. When the player's foot enters this object's trigger, the
 * button fades in; the sequence starts on a click while the player is stopped or walking, or when
 * a drag is released over the button. OnClickButtonEvent snaps the player to _StartPos if already
 * within m_MinDis, or sets m_Open so FixedUpdate keeps the player walking until it arrives. On
 * arrival a "PlaySoil Load" prefab is created under _PlaySoilParent, and IE_Delaty hides the
 * player, plays it, pans the camera to a clamped _EndPos, then shows the player at _EndPos and
 * returns control. The controller stays in SystemControl until then, which blocks further clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_PlaySoil : MonoBehaviour
{
    /// <summary>
    /// The button's alpha and its Collider2D enabled state are always switched together in this
    /// class.
    /// </summary>
    public GameObject _Button;
    public GameObject _LoadPlaySoil;
    public GameObject _PlaySoilParent;

    public Transform _StartPos;
    public Transform _EndPos;

    private Transform m_Transform;
    private GameObject m_Player;
    private Collider2D m_ButtonCo;
    private Animator m_PlaySoilAniLoad;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;
    /// <summary>
    /// Set when the player must walk to _StartPos first; FixedUpdate clears it on arrival.
    /// </summary>
    private bool m_Open;
    /// <summary>
    /// True when this object lies to the right of the player at click time; it decides the player's
    /// facing at both the start and the end.
    /// </summary>
    private bool m_Left;
    /// <summary>
    /// Clamped camera target, written by LimitCamera and read right after it in IE_Delaty.
    /// </summary>
    private float X, Y;
    /// <summary>
    /// Cleared when a drag start is scheduled and set again only at the end of IE_Delaty, so a drag
    /// resting on the button starts one sequence, not one per physics step.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// Arrival threshold in world units: a distance of 0.15 snaps the player to _StartPos, while
    /// 0.25 keeps it walking.
    /// </summary>
    private float m_MinDis = 0.2f;

    // Use this for initialization
    void Start()
    {
        Init();

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_Button, 0.2f, 1);
                m_ButtonCo.enabled = true;
            }
        };

        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_Button, 0.2f, 0);
                m_ButtonCo.enabled = false;
            }
        };

        // TriggerStay fires every physics step while the player overlaps the button; the DragEnd
        // check plus m_OpenPassiveTrigger turn that into one start, delayed 1 s by
        // IE_PlayerLoading.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (go, other) =>
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading());
            }
        };

        UIEventListener.Get(_Button).onClick += (go) =>
        {
            // Ignored while the system holds control, which covers both the running sequence and
            // the drag delay.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;

            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
            {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking", false, 1, 1);
            }
        };
    }

    void Init()
    {
        m_Transform = transform;
        // If no object is tagged Player, the GetComponent call below throws.
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        // Starts disabled and is enabled only when the foot enters the trigger.
        m_ButtonCo.enabled = false;
    }

    private void FixedUpdate()
    {
        if (m_Open)
        {
            // Walk is forced on every physics step while approaching, with the _Left/_Right flags
            // that OnClickButtonEvent set.
            m_PlayerControl._State = Player_Controller.State.Walk;
            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _StartPos.position;
                m_Player.transform.localRotation = _StartPos.localRotation;

                if (m_Left) m_Player.transform.localScale = new Vector3(1, 1, 1);
                else m_Player.transform.localScale = new Vector3(-1, 1, 1);

                // IE_Delaty is started inside the creation callback, after m_PlaySoilAniLoad is
                // assigned, because it plays that Animator.
                App.MgrPrefab.Create(_PlaySoilParent, "PlaySoil Load", (GameObject load) =>
                {
                    _LoadPlaySoil = load;
                    _LoadPlaySoil.transform.localScale = new Vector3(1, 1, 1);
                    m_PlaySoilAniLoad = _LoadPlaySoil.GetComponent<Animator>();

                    TweenAlpha.Begin(_LoadPlaySoil, 0.1f, 1);
                    StartCoroutine(IE_Delaty());
                });

                // Clearing this stops the forced Walk and prevents a second prefab from being
                // created on the next step.
                m_Open = false;
            }
        }
    }

    void OnClickButtonEvent()
    {
        // Example: this object at x=5 and the player at x=2 give m_Left true, this object's scale
        // x=-1 and the player's scale x=1.
        if (m_Transform.position.x > m_Player.transform.position.x)
        {
            m_Transform.localScale = new Vector3(-1, 1, 1);
            m_Left = true;
        }
        else
        {
            m_Transform.localScale = new Vector3(1, 1, 1);
            m_Left = false;
        }

        TweenAlpha.Begin(_Button, 0.2f, 0);
        m_ButtonCo.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _StartPos.position;
            m_Player.transform.localRotation = _StartPos.localRotation;

            if (m_Left) m_Player.transform.localScale = new Vector3(1, 1, 1);
            else m_Player.transform.localScale = new Vector3(-1, 1, 1);

            App.MgrPrefab.Create(_PlaySoilParent, "PlaySoil Load", (GameObject load) =>
            {
                _LoadPlaySoil = load;
                _LoadPlaySoil.transform.localScale = new Vector3(1, 1, 1);
                m_PlaySoilAniLoad = _LoadPlaySoil.GetComponent<Animator>();

                TweenAlpha.Begin(_LoadPlaySoil, 0.1f, 1);
                StartCoroutine(IE_Delaty());
            });
        }
        else
        {
            // Sets _Left when the player is right of _StartPos, and _Right otherwise.
            if (m_Player.transform.position.x > _StartPos.position.x)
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

    /// <summary>
    /// Takes about 6.6 s in total (0.2 + 6 + 0.2 + 0.2); camera follow is off from the start of the
    /// pan until the end.
    /// </summary>
    IEnumerator IE_Delaty()
    {
        yield return new WaitForSeconds(0.2f);
        m_Player.SetActive(false);
        m_PlaySoilAniLoad.speed = 0.5f;
        m_PlaySoilAniLoad.Play("PlaySoil");

        m_CameraFollow._IsFollow = false;

        LimitCamera(_EndPos);
        Vector3 v3 = new Vector3(X, Y, m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 5.5f, v3);
        
        // The 6 s wait covers the 5.5 s camera tween with 0.5 s to spare before the player
        // reappears.
        yield return new WaitForSeconds(6);
        m_Player.transform.position = _EndPos.position;
        m_Player.transform.localRotation = _EndPos.localRotation;

        if (m_Left) m_Player.transform.localScale = new Vector3(1, 1, 1);
        else m_Player.transform.localScale = new Vector3(-1, 1, 1);
        m_Player.SetActive(true);
        
        yield return new WaitForSeconds(0.2f);
        // The following 0.2 s wait lets this fade finish before the prefab is unloaded.
        TweenAlpha.Begin(_LoadPlaySoil, 0.2f, 0);
        yield return new WaitForSeconds(0.2f);

        // Restores everything the sequence took: the drag trigger, camera follow, movement flags,
        // idle state and player control.
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        App.MgrPrefab.Unload(_LoadPlaySoil);
    }

    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1);
        OnClickButtonEvent();
    }

    /// <summary>
    /// Clamps each axis separately into the CameraFollow box. Example: min (0,0), max (10,5) and
    /// target (12,3) give X=10, Y=3.
    /// </summary>
    private void LimitCamera(Transform target)
    {
        if (target.position.x < m_CameraFollow._MinXAndY.x)
            X = m_CameraFollow._MinXAndY.x;
        else if (target.position.x > m_CameraFollow._MaxXAndY.x)
            X = m_CameraFollow._MaxXAndY.x;
        else
            X = target.position.x;

        if (target.position.y < m_CameraFollow._MinXAndY.y)
            Y = m_CameraFollow._MinXAndY.y;
        else if (target.position.y > m_CameraFollow._MaxXAndY.y)
            Y = m_CameraFollow._MaxXAndY.y;
        else
            Y = target.position.y;
    }
}
