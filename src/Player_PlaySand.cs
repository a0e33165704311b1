/*
 * Runs a one-off sand-play sequence for the Player-tagged object. A button fades in while the
 * player's foot is in _Trigger, and either clicking it or dropping the dragged player onto it
 * calls OnClickButtonEvent. That method picks the nearer of the two anchors and either snaps the
 * player there at once or sets m_Open so FixedUpdate walks the player until it is within m_MinDis.
 * Arrival starts IE_ArriveTargetPos, which spawns the loading prefab, hides the player and pans
 * the camera; IE_Delaty then swaps the sand and hands control back. While the sequence runs, the
 * controller is in SystemControl, which both the click and trigger handlers check.
 */
using UnityEngine;
using System.Collections;

public class Player_PlaySand : MonoBehaviour
{
    public GameObject _PlayerLeftParent;
    public GameObject _PlayerRightParent;

    public GameObject _Button;
    public GameObject _Trigger;
    public GameObject _Sand;
    public GameObject _VisibleGo;
    /// <summary>
    /// Prefabs cloned in turn by InitNewSand; the index is taken modulo 3, so at least three
    /// entries are needed.
    /// </summary>
    public GameObject[] _Sands;

    Collider2D m_ButtonCo;

    GameObject m_Player;
    GameObject m_LoadPlaySand;
    /// <summary>
    /// Sand spawned by the last InitNewSand; it is destroyed when _VisibleGo goes off screen.
    /// </summary>
    GameObject m_Sand;

    Animator m_LoadPlayerSandAni;

    Player_Controller m_PlayerControl;
    CameraFollow m_CameraFollow;
    TweenScale m_ButtonScale;
    
    /// <summary>
    /// True while FixedUpdate is walking the player to an anchor; m_Left or m_Right says which one.
    /// </summary>
    bool m_Open = false;
    bool m_Left = false;
    bool m_Right = false;
    /// <summary>
    /// Cleared when the dragged player is dropped on the button, so the stay event, which fires
    /// every physics step, starts IE_PlayerLoading only once; it is set again near the end of
    /// IE_Delaty.
    /// </summary>
    bool m_OpenPassiveTrigger = true;

    /// <summary>
    /// Distance in world units under which the player counts as arrived and is snapped onto the
    /// anchor.
    /// </summary>
    float m_MinDis = 0.2f;

    int m_SandIndex = 0;

    void Start()
    {
        Init();

        // Once the scene object leaves the screen, the original sand and the button come back and
        // the spawned sand is removed, so the sequence can be played again; IE_Delaty hides the
        // button at its end.
        VisibleEvent.Get(_VisibleGo).Event_BecameInvisible += (() => {
            _Button.SetActive(true);
            _Sand.SetActive(true);
            Destroy(m_Sand);
        });

        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            // Reacts to the foot collider only while the player is under player control, so the
            // button does not reappear during the scripted sequence.
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1.0f);
                // The button collider is what both the drop check and clicks hit, so it is enabled
                // only while the button is shown.
                m_ButtonCo.enabled = true;
            }
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0f);
                m_ButtonCo.enabled = false;
            }
        };

        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            // A drop onto the button counts only when the controller is not disabled and reports
            // DragEnd, that is, when a drag has just ended.
            if (other.tag == "Player" && m_OpenPassiveTrigger)
            {
                if (!m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    m_OpenPassiveTrigger = false;
                    // Taking control here keeps the click handler from also starting the sequence
                    // during the one-second wait.
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };

        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {
            // Ignores clicks while a sequence already owns the controller, and accepts them only
            // while the player stands or walks.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
            {
                return;
            }
            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
            {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking", false, 1f, 1f);
            }
            
        };

    }

    void Init()
    {
        // All lookups are done once, so the Player-tagged object and the main camera's
        // CameraFollow must exist when Start runs.
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();

        // The button starts non-clickable and not pulsing until the foot enters _Trigger.
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;

    }

    void FixedUpdate()
    {
        // While walking, the state is forced back to Walk on every physics step, so the controller
        // keeps moving in the direction set by OnClickButtonEvent.
        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;

            if (m_Left)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _PlayerLeftParent.transform.position);
                // Within 0.2 units the player is snapped onto the anchor and takes its rotation
                // and scale (1 on the left anchor, -1 on the right). The walk flags are then
                // cleared so this branch runs once.
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _PlayerLeftParent.transform.position;
                    m_Player.transform.localRotation = _PlayerLeftParent.transform.localRotation;
                    m_Player.transform.localScale = new Vector3(1, 1, 1);
                    StartCoroutine(IE_ArriveTargetPos(true));
                    m_Open = false;
                    m_Left = false;
                }
            }
            if (m_Right)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _PlayerRightParent.transform.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _PlayerRightParent.transform.position;
                    m_Player.transform.localRotation = _PlayerRightParent.transform.localRotation;
                    m_Player.transform.localScale = new Vector3(-1, 1, 1);
                    StartCoroutine(IE_ArriveTargetPos(false));
                    m_Open = false;
                    m_Right = false;
                }
            }
        }
    }

    /// <summary>
    /// Hides and disables the button and takes control of the player. It then chooses the anchor
    /// nearer to the player; on a tie the right anchor is chosen.
    /// </summary>
    void OnClickButtonEvent()
    {
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_ButtonCo.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float L_dis = Vector3.Distance(m_Player.transform.position, _PlayerLeftParent.transform.position);
        float R_dis = Vector3.Distance(m_Player.transform.position, _PlayerRightParent.transform.position);
        // For example, with the player 2 units from the left anchor and 5 from the right, the left
        // branch runs.
        if (Mathf.Abs(L_dis) < Mathf.Abs(R_dis))
        {
            m_Left = true;
            // Already within m_MinDis: the player is snapped and the sequence starts without any
            // walking.
            if (Mathf.Abs(L_dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _PlayerLeftParent.transform.position;
                m_Player.transform.localRotation = _PlayerLeftParent.transform.localRotation;
                m_Player.transform.localScale = new Vector3(1, 1, 1);
                StartCoroutine(IE_ArriveTargetPos(true));
            }
            else
            {
                // Sets the walk direction towards the anchor: a player at x 5 with the anchor at x
                // 2 gets _Left set.
                if (m_Player.transform.position.x > _PlayerLeftParent.transform.position.x)
                {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else
                {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }
                // From here FixedUpdate takes over and detects arrival.
                m_Open = true;
            }
        }
        else
        {
            m_Right = true;
            if (Mathf.Abs(R_dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _PlayerRightParent.transform.position;
                m_Player.transform.localRotation = _PlayerRightParent.transform.localRotation;
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
                StartCoroutine(IE_ArriveTargetPos(false));
            }
            else
            {
                // Same direction rule, measured against the right anchor.
                if (m_Player.transform.position.x > _PlayerRightParent.transform.position.x)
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
    /// Waits 0.2 s after the snap, then loads the prefab under the chosen anchor. Everything else
    /// happens in the load callback, so it runs only once the prefab exists.
    /// </summary>
    IEnumerator IE_ArriveTargetPos(bool left)
    {
        yield return new WaitForSeconds(0.2f);

        if (left)
        {
            App.MgrPrefab.Create(_PlayerLeftParent, "PlaySand Load", delegate (GameObject playsand)
            {
                m_LoadPlaySand = playsand;
                m_LoadPlaySand.transform.localScale = new Vector3(1, 1, 1);
                m_LoadPlayerSandAni = m_LoadPlaySand.GetComponent<Animator>();
                m_LoadPlayerSandAni.Play("PlaySand");

                // The prefab plays the sand animation in place of the player. The player object is
                // hidden and camera following is turned off before the camera pans 3 units right
                // of the anchor over 0.5 s, keeping its own z.
                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                Vector3 v3 = new Vector3(_PlayerLeftParent.transform.position.x + 3, _PlayerLeftParent.transform.position.y, m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, v3);

                StartCoroutine(IE_Delaty(true));

            }, PrefabFrom.Auto);

            
        }
        else
        {
            App.MgrPrefab.Create(_PlayerRightParent, "PlaySand Load", delegate (GameObject playsand)
            {
                m_LoadPlaySand = playsand;
                m_LoadPlaySand.transform.localScale = new Vector3(1, 1, 1);
                m_LoadPlayerSandAni = m_LoadPlaySand.GetComponent<Animator>();
                m_LoadPlayerSandAni.Play("PlaySand");

                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                // Mirror of the left case: the camera pans 3 units to the left of the right
                // anchor.
                Vector3 v3 = new Vector3(_PlayerRightParent.transform.position.x - 3, _PlayerRightParent.transform.position.y, m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, v3);

                StartCoroutine(IE_Delaty(false));

            }, PrefabFrom.Auto);
        }
    }

    /// <summary>
    /// Timed to the prefab animation. The original sand is hidden 0.9 s after the animation starts,
    /// the new sand appears 0.6 s later, and the player returns 3.5 s after that. Control comes
    /// back after a further 0.5 s, about 5.5 s in all.
    /// </summary>
    IEnumerator IE_Delaty(bool left)
    {
        yield return new WaitForSeconds(0.7f + 0.2f);
        _Sand.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        if (left)
        {
            InitNewSand(true);
        }
        else
        {
            InitNewSand(false);
        }

        yield return new WaitForSeconds(3f + 0.5f);

        m_Player.SetActive(true);

        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        // The loading prefab is released only after the player is visible again.
        App.MgrPrefab.Unload(m_LoadPlaySand, 0f);
        // The camera pans back onto the player over 0.5 s; following and player control are
        // restored only after that tween's length.
        Vector3 pos = new Vector3(m_Player.transform.position.x, m_Player.transform.position.y, m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, pos);

        // Clears the walk direction so the controller does not keep moving once control returns.
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        yield return new WaitForSeconds(0.5f);
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_CameraFollow._Target = m_Player.transform;

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        // The button stays hidden until the scene object leaves the screen.
        _Button.SetActive(false);
    }

    /// <summary>
    /// Delay between a drop on the button and the same path a click takes.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
    
    void InitNewSand(bool left)
    {
        // The index wraps before use, so it cycles 0, 1, 2, 0: after the third sand it is 3 and
        // becomes 0.
        m_SandIndex %= 3;
        m_Sand = Instantiate(_Sands[m_SandIndex]) as GameObject;
        if (left)
        {
            m_Sand.transform.parent = _PlayerLeftParent.transform;
        }
        else
        {
            m_Sand.transform.parent = _PlayerRightParent.transform;
        }
        // The new sand sits 0.3 units above the anchor's origin with unit scale on either side.
        m_Sand.transform.localPosition = new Vector3(0, 0.3f, 0);
        m_Sand.transform.localScale = new Vector3(1, 1, 1);
        m_SandIndex++;


    }

}
