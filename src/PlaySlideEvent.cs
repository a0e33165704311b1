/*
 * Runs a slide that can be ridden in two directions. _ButtonUp appears near _StartPos and
 * _ButtonDown near _DownStartPos, and each one works by click or by dropping the dragged player on
 * it. m_IsUp records the chosen direction so FixedUpdate walks the player to the matching start
 * point. On arrival, the player is hidden behind a loaded ride prefab that the camera follows
 * while _Mask fades out. After a fixed time, IE_Up or IE_Down unloads the prefab, fades the mask
 * back in and restores player control. The up ride ends at _EndPos, and the down ride ends at
 * _StartPos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaySlideEvent : MonoBehaviour
{
    public GameObject _ButtonUp;
    public GameObject _ButtonDown;
    public GameObject _PlaySlideUp;
    public GameObject _PlaySlideDown;
    public GameObject _PlaySlidLoad;
    public GameObject _Mask;

    /// <summary>
    /// Scene animators and objects whose animations accompany the rides: flowers for the up ride,
    /// and grass and leaves for the down ride.
    /// </summary>
    public Animator _GrassAni;
    public GameObject _Leaves;
    public Animator _FlowersAni;

    public Transform _StartPos;
    public Transform _DownStartPos;
    public Transform _EndPos;

    GameObject m_Player;
    Animator m_LoadPlaySlideUpAni;
    Animator m_LoadPlaySlideDownAni;
    Collider2D m_ButtonUp;
    Collider2D m_ButtonDown;
    TweenScale m_ButtonUpScale;
    TweenScale m_ButtonDownScale;
    CameraFollow m_CameraFollow;
    Player_Controller m_PlayerControl;
    LeavesEvent m_LeavesEvent;
    Ferr2DT_PathTerrain m_Mask;

    /// <summary>
    /// m_Open drives the automatic walk, and m_OpenHide and m_OpenShow drive the per-step mask
    /// fade; callers set one of the fade flags and clear the other so the two fades never run
    /// together.
    /// </summary>
    bool m_Open;
    bool m_OpenHide;
    bool m_OpenShow;
    /// <summary>
    /// Chosen direction, set by each button handler and read by FixedUpdate so the walk ends at the
    /// right start point.
    /// </summary>
    bool m_IsUp = true;
    float m_MinDis = 0.2f;
    /// <summary>
    /// Cleared when a drop starts a ride and set again only when IE_Up or IE_Down finishes, so one
    /// drop starts one ride.
    /// </summary>
    bool m_OpenPassiveTrigger = true;

    void Start()
    {
        Init();

        UIEventListener.Get(_ButtonUp).onClick +=
        (GameObject go) =>
        {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
                {
                    OnClickUpButtonEvent();
                    App.MgrAudio.Play("touch_blinking", false);
                }
            }
        };

        UIEventListener.Get(_ButtonDown).onClick +=
        (GameObject go) =>
        {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
                {
                    OnClickDownButtonEvent();
                    App.MgrAudio.Play("touch_blinking", false);
                }
            }
        };

        // Fires every physics step while the player overlaps the up button; only a released drag
        // (DragEnd) counts, and the flag blocks repeats.
        Collider2DEvent.Get(_ButtonUp).Event_TriggerStay2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger)
            {
                if (m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    m_OpenPassiveTrigger = false;
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading(true));
                }
            }
        };

        // Same drop handling as the up button, but it queues the down ride.
        Collider2DEvent.Get(_ButtonDown).Event_TriggerStay2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger)
            {
                if (m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    m_OpenPassiveTrigger = false;
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading(false));
                }
            }
        };

        // The up button's fade, pulse tween and collider all turn on and off together with the
        // foot's presence in the start trigger.
        Collider2DEvent.Get(_StartPos.gameObject).Event_TriggerEnter2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ButtonUp, 0.2f, 1);
                m_ButtonUpScale.enabled = true;
                m_ButtonUp.enabled = true;
                Debug.Log(other.name);
            }
        };

        Collider2DEvent.Get(_StartPos.gameObject).Event_TriggerExit2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ButtonUp, 0.2f, 0);
                m_ButtonUpScale.enabled = false;
                m_ButtonUp.enabled = false;
            }
        };

        // The down button follows the foot in the down start trigger, in the same way as the up
        // button above.
        Collider2DEvent.Get(_DownStartPos.gameObject).Event_TriggerEnter2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ButtonDown, 0.2f, 1);
                m_ButtonDownScale.enabled = true;
                m_ButtonDown.enabled = true;
            }
        };

        Collider2DEvent.Get(_DownStartPos.gameObject).Event_TriggerExit2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ButtonDown, 0.2f, 0);
                m_ButtonDownScale.enabled = false;
                m_ButtonDown.enabled = false;
            }
        };
    }

    void Init()
    {
        // The mask starts visible and the leaves start hidden; the down ride turns the leaves on.
        _Mask.SetActive(true);
        _Leaves.SetActive(false);
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_LeavesEvent = _Leaves.GetComponent<LeavesEvent>();
        m_Mask = _Mask.GetComponent<Ferr2DT_PathTerrain>();
        m_ButtonDown = _ButtonDown.GetComponent<Collider2D>();
        m_ButtonUp = _ButtonUp.GetComponent<Collider2D>();
        m_ButtonDownScale = _ButtonDown.GetComponent<TweenScale>();
        m_ButtonUpScale = _ButtonUp.GetComponent<TweenScale>();
        // Both buttons start with their colliders and pulse tweens off, so they stay unusable
        // until the foot enters a trigger.
        m_ButtonUp.enabled = false;
        m_ButtonDown.enabled = false;
        m_ButtonUpScale.enabled = false;
        m_ButtonDownScale.enabled = false;
    }

    void FixedUpdate()
    {
        // The mask fades run before the walk check, so a fade started on arrival begins on the
        // next step.
        if (m_OpenHide)
        {
            HideMask();
        }

        if (m_OpenShow)
        {
            ShowMask();
        }

        // player
        if (m_Open)
        {
            // Walk is re-forced every step in the direction chosen by the button handler until the
            // player comes within m_MinDis of the chosen start point.
            m_PlayerControl._State = Player_Controller.State.Walk;
            if (m_IsUp)
            {
                float dis = Vector3.Distance(_StartPos.transform.position, m_Player.transform.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _StartPos.position;
                    // The player takes the start point's rotation and faces with x scale 1,
                    // matching the up ride.
                    m_Player.transform.localRotation = _StartPos.localRotation;
                    m_Player.transform.localScale = new Vector3(1, 1, 1);
                    StartCoroutine(IE_SlideUpDelaty());
                    m_Open = false;
                    m_OpenHide = true;
                    m_OpenShow = false;
                }
            }
            else
            {
                float dis = Vector3.Distance(_DownStartPos.transform.position, m_Player.transform.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _DownStartPos.position;
                    m_Player.transform.localRotation = _DownStartPos.localRotation;
                    // The down ride faces the player with x scale -1.
                    m_Player.transform.localScale = new Vector3(-1, 1, 1);
                    StartCoroutine(IE_SlideDownDelaty());
                    m_Open = false;
                    m_OpenHide = true;
                    m_OpenShow = false;
                    // The leaves are activated and animated when the down ride begins.
                    _Leaves.SetActive(true);
                    m_LeavesEvent.OpenLeavesAni();
                }
            }
        }
    }

    void OnClickUpButtonEvent()
    {
        m_IsUp = true;
        TweenAlpha.Begin(_ButtonUp, 0.2f, 0);
        m_ButtonUp.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        float dis = Vector3.Distance(_StartPos.transform.position, m_Player.transform.position);
        // Already within 0.2 of the start point: the ride begins at once without walking.
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.position = _StartPos.position;
            m_Player.transform.localRotation = _StartPos.localRotation;
            m_Player.transform.localScale = new Vector3(1, 1, 1);
            StartCoroutine(IE_SlideUpDelaty());
            m_Open = false;
            m_OpenHide = true;
            m_OpenShow = false;
        }
        else
        {
            // Walks toward the start point; for example, a player at x=5 with _StartPos at x=2 is
            // set to walk left.
            if (m_Player.transform.position.x > _StartPos.position.x)
            {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else
            {
                m_PlayerControl._Right = true;
                m_PlayerControl._Left = false;
            }
            m_Open = true;
        }
    }

    void OnClickDownButtonEvent()
    {
        m_IsUp = false;
        TweenAlpha.Begin(_ButtonDown, 0.2f, 0);
        m_ButtonDown.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        float dis = Vector3.Distance(_DownStartPos.transform.position, m_Player.transform.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.position = _DownStartPos.position;
            m_Player.transform.localRotation = _DownStartPos.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
            StartCoroutine(IE_SlideDownDelaty());
            m_Open = false;
            m_OpenHide = true;
            m_OpenShow = false;
            _Leaves.SetActive(true);
            m_LeavesEvent.OpenLeavesAni();
        }
        else
        {
            // The same direction choice, measured against the down start point instead.
            if (m_Player.transform.position.x > _DownStartPos.position.x)
            {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else
            {
                m_PlayerControl._Right = true;
                m_PlayerControl._Left = false;
            }
            m_Open = true;
        }
    }

    void HideMask()
    {
        // Alpha drops 2 per second. With a 0.02 s fixed step, each call removes 0.04, so from 1 it
        // passes below 0.2 after about 21 steps and is then set to 0.3.
        m_Mask.vertexColor.a -= Time.deltaTime * 2;
        if (m_Mask.vertexColor.a < 0.2f)
        {
            m_Mask.vertexColor.a = 0.3f;
            m_OpenHide = false;
            m_OpenShow = false;
        }

        // Rebuilds the terrain mesh every step so the changed vertex colour becomes visible.
        m_Mask.RecreatePath(true);
    }

    void ShowMask()
    {
        m_Mask.vertexColor.a += Time.deltaTime * 2;
        // Alpha rises 2 per second and is capped at exactly 1, which also ends the fade.
        if (m_Mask.vertexColor.a > 1)
        {
            m_Mask.vertexColor.a = 1;
            m_OpenShow = false;
            m_OpenHide = false;
        }

        m_Mask.RecreatePath(true);
    }

    IEnumerator IE_SlideUpDelaty()
    {
        yield return new WaitForSeconds(0.1f);
        // Waits 0.1 seconds, then loads the up-ride prefab from _PlaySlideUp; the callback places
        // it at local zero, hides the player and points the camera at the prefab.
        App.MgrPrefab.Create(_PlaySlideUp,
            "Player_PlaySlideUp Load",
            (GameObject go) =>
            {
                _PlaySlidLoad = go;
                _PlaySlidLoad.transform.localPosition = new Vector3(0, 0, 0);
                // No rotation; Open in PlaySlideRotate resets to the same value.
                _PlaySlidLoad.transform.localRotation = Quaternion.identity;
                m_LoadPlaySlideUpAni = _PlaySlidLoad.GetComponent<Animator>();
                m_LoadPlaySlideUpAni.Play("Player_PlaySlideUp");
                m_Player.SetActive(false);
                _FlowersAni.Play("Flower_Down");
                m_CameraFollow._Target = _PlaySlidLoad.transform;
                // The return timer starts only once the prefab exists, so the 4.3 seconds count
                // from the start of the animation.
                StartCoroutine(IE_Up());
            });
    }

    IEnumerator IE_Up()
    {
        // Fixed ride length: once it expires, the player is restored at _EndPos, the mask fades
        // back in and control returns.
        yield return new WaitForSeconds(4.3f);
        m_Player.SetActive(true);
        m_OpenShow = true;
        _Leaves.SetActive(false);
        _FlowersAni.Play("Idle");
        App.MgrPrefab.Unload(_PlaySlidLoad, 0);
        m_Player.transform.position = _EndPos.position;
        m_Player.transform.localRotation = _EndPos.localRotation;
        m_Player.transform.localScale = new Vector3(1, 1, 1);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        // Camera follow goes back to the player only after the prefab has been unloaded and the
        // player repositioned.
        m_CameraFollow._Target = m_Player.transform;
        m_OpenPassiveTrigger = true;
    }

    IEnumerator IE_SlideDownDelaty()
    {
        yield return new WaitForSeconds(0.1f);
        App.MgrPrefab.Create(_PlaySlideDown,
            "Player_PlaySlideDown Load",
            (GameObject go) =>
            {
                _PlaySlidLoad = go;
                _PlaySlidLoad.transform.localPosition = new Vector3(0, 0, 0);
                // Resets the prefab's rotation, as the up ride does.
                _PlaySlidLoad.transform.localRotation = Quaternion.identity;
                m_LoadPlaySlideDownAni = _PlaySlidLoad.GetComponent<Animator>();
                m_LoadPlaySlideDownAni.Play("Player_PlaySlideDown");
                m_Player.SetActive(false);
                _GrassAni.Play("Grass_Swing");
                m_CameraFollow._Target = _PlaySlidLoad.transform;
                StartCoroutine(IE_Down());
            });
    }

    IEnumerator IE_Down()
    {
        // The down ride is shorter; it returns the player to _StartPos facing with x scale -1.
        yield return new WaitForSeconds(3.2f);
        _GrassAni.Play("Grass_Idle");
        m_Player.SetActive(true);
        m_OpenShow = true;
        App.MgrPrefab.Unload(_PlaySlidLoad, 0);
        m_Player.transform.position = _StartPos.position;
        m_Player.transform.localRotation = _StartPos.localRotation;
        m_Player.transform.localScale = new Vector3(-1, 1, 1);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        m_CameraFollow._Target = m_Player.transform;
        m_OpenPassiveTrigger = true;
    }

    IEnumerator IE_PlayerLoading(bool up)
    {
        // Waits one second after the drop, then runs the same handler that a click on the matching
        // button would run.
        yield return new WaitForSeconds(1);
        if (up)
        {
            OnClickUpButtonEvent();
        }
        else
        {
            OnClickDownButtonEvent();
        }
    }
}
