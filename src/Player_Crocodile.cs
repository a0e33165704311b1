using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Crocodile : MonoBehaviour
{
    public enum CrocodileState
    {
        Idle,
        Surprised,
    }

    public GameObject _Crocodile;
    public GameObject _Button;
    public Transform _StartPos;
    public GameObject _Trigger;

    /// <summary>
    /// Surprised from arrival until IE_Delaty finishes. While it is set, the random idle callback
    /// skips the idle animation.
    /// </summary>
    private CrocodileState m_State;
    private SpriteRenderer m_PlayerCrocodileSp;
    private Animator m_PlayerCrocodileAni;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private GameObject m_Player;
    private GameObject m_LoadPlayer;
    private Animator m_LoadPlayerAni;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;

    private bool m_Open = false;
    private bool m_OpenPassiveTrigger = true;
    private float m_MinDis = 0.2f;

    private void Start()
    {
        Init();

        // The callback plays Crocodile_Idle only while m_State is Idle.
        App.MgrTool.RandomMethod(this.gameObject, (dur) =>
        {
            if (m_State == CrocodileState.Idle)
            {
                m_PlayerCrocodileAni.Play("Crocodile_Idle");
            }
        }, 1f, 3f);

        VisibleEvent.Get(_Crocodile).Event_BecameInvisible += () =>
        {
            // The crocodile's Animator is switched off while it is off screen and back on when it
            // becomes visible. Init starts it disabled.
            m_PlayerCrocodileAni.enabled = false;
        };

        VisibleEvent.Get(_Crocodile).Event_BecameVisible += () =>
        {
            m_PlayerCrocodileAni.enabled = true;
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += (go, other) =>
        {
            // The PlayerControl check keeps the button from reappearing during the scene, and
            // exits then don't hide it; OnClickButtonEvent hides it instead.
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1f);
            }
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0f);
            }
        };

        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (go, other) =>
        {
            // Drop path: the dragged player's collider overlaps the button after the drag has
            // ended. Control is taken immediately, which blocks the click handler, and the scene
            // starts after IE_PlayerLoading's 1 s wait. m_OpenPassiveTrigger stays false until
            // IE_Delaty ends.
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._Disable == false
                && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading());
            }
        };

        UIEventListener.Get(_Button).onClick += (go) =>
        {
            if (m_PlayerControl._ControlMode != Player_Controller.ControlMode.SystemControl)
            {
                // Clicks are accepted only while the player is stopped or walking.
                if (m_PlayerControl._State == Player_Controller.State.Stop
                    || m_PlayerControl._State == Player_Controller.State.Walk)
                {
                    OnClickButtonEvent();
                    App.MgrAudio.Play("touch_blinking");
                }
            }
        };
    }

    private void Init()
    {
        m_PlayerCrocodileAni = GetComponent<Animator>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        // Stays disabled until VisibleEvent reports the crocodile visible.
        m_PlayerCrocodileAni.enabled = false;
    }

    private void FixedUpdate()
    {
        if (m_Open == true)
        {
            // Walk is forced each physics step while m_Open is set. OnClickButtonEvent has set
            // _Left or _Right toward _StartPos.
            m_PlayerControl._State = Player_Controller.State.Walk;

            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                // These arrival steps match the near branch of OnClickButtonEvent, so a change to
                // one needs the same change to the other.
                m_State = CrocodileState.Surprised;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartPos.position;
                m_Player.transform.localRotation = _StartPos.localRotation;
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                App.MgrPrefab.Create(this.gameObject, "Player_Crocodile Load", (player) =>
                {
                    m_LoadPlayer = player;
                    m_LoadPlayerAni = m_LoadPlayer.GetComponent<Animator>();
                    m_LoadPlayerAni.Play("Player_Crocodile");
                    m_State = CrocodileState.Surprised;
                    _Crocodile.SetActive(false);
                    m_Player.SetActive(false);
                    m_CameraFollow._IsFollow = false;
                    // The camera shifts 6.6 units right of _StartPos over 0.5 s and keeps its own
                    // z. IE_Delaty tweens it back to _StartPos.
                    Vector3 cameraPos = new Vector3(_StartPos.position.x + 6.6f, _StartPos.position.y,
                       m_CameraFollow.transform.position.z);
                    TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, cameraPos);
                    m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Walk;
                    StartCoroutine(IE_Delaty());
                });

                m_Open = false;
            }
        }
    }

    private void OnClickButtonEvent()
    {
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        // Within m_MinDis (0.2) the scene starts at once. Otherwise the x comparison sets the
        // direction. For example, a player at x 5 with _StartPos at x 2 walks left, and m_Open
        // hands the rest to FixedUpdate.
        float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_State = CrocodileState.Surprised;
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.position = _StartPos.position;
            m_Player.transform.localRotation = _StartPos.localRotation;
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

            App.MgrPrefab.Create(this.gameObject, "Player_Crocodile Load", (player) =>
            {
                m_LoadPlayer = player;
                m_LoadPlayerAni = m_LoadPlayer.GetComponent<Animator>();
                m_LoadPlayerAni.Play("Player_Crocodile");
                m_State = CrocodileState.Surprised;
                _Crocodile.SetActive(false);
                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                Vector3 cameraPos = new Vector3(_StartPos.position.x + 6.6f, _StartPos.position.y,
                   m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, cameraPos);
                m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Walk;
                StartCoroutine(IE_Delaty());
            });
        }
        else
        {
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

    private IEnumerator IE_Delaty()
    {
        yield return new WaitForSeconds(0.5f);

        m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Suprise;
        yield return new WaitForSeconds(1.6f);

        m_Player.SetActive(true);
        _Crocodile.SetActive(true);
        App.MgrPrefab.Unload(m_LoadPlayer);
        Vector3 cameraPos = new Vector3(_StartPos.position.x, _StartPos.position.y,
           m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.3f, cameraPos);

        yield return new WaitForSeconds(0.4f);
        m_State = CrocodileState.Idle;
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
    }

    private IEnumerator IE_PlayerLoading()
    {
        // Waits 1 s after a drop before running the same steps as a click.
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
}
