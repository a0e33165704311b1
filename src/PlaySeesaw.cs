/*
 * Runs a scripted seesaw ride. When the player's foot enters the start trigger, a button fades in.
 * A click, or dropping the dragged player on the button, takes control from the player and walks
 * them to _StartPos in FixedUpdate. The code then pans the UI camera to _EndPos and swaps the
 * player for a loaded prefab whose animation plays in step with this object's animator.
 * RestPlayerPos later restores the player at _EndPos, and IE_Delaty unloads the prefab and returns
 * control. m_Open gates the automatic walk, and m_OpenPassiveTrigger keeps the drop path from
 * restarting until the ride ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlaySeesaw : MonoBehaviour {

    public GameObject _LoadPlaySeesaw;
    public Transform _StartPos;
    public Transform _EndPos;
    public GameObject _Button;
    public SpriteRenderer _PachycephalosaurSp;

    GameObject m_Player;
    Player_Controller m_PlayerControl;
    UICamera m_UICamera;
    CameraFollow m_CameraFollow;
    Animator m_ScenePlaySeesawAni;
    Animator m_LoadPlaySeesawAni;
    Collider2D m_ButtonCo;

    bool m_Open;
    /// <summary>
    /// Cleared when the drop path starts and set again only in IE_Delaty, so the drop path starts
    /// at most one ride until the ride completes.
    /// </summary>
    bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// Arrival radius, in world units, around _StartPos; for example, a player 0.15 from it counts
    /// as arrived, while one 0.25 away keeps walking.
    /// </summary>
    float m_MinDis = 0.2f;

    void Start()
    {
        Init();
        // The button fades in and becomes hittable only while the player's foot is inside the
        // start trigger.
        Collider2DEvent.Get(_StartPos.gameObject).Event_TriggerEnter2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_Button, 0.2f, 1);
                m_ButtonCo.enabled = true;
            }
        };
        Collider2DEvent.Get(_StartPos.gameObject).Event_TriggerExit2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_Button, 0.2f, 0);
                m_ButtonCo.enabled = false;
            }
        };
        // Fires every physics step while the player overlaps the button, so the DragEnd check plus
        // the flag start one delayed ride when the dragged player is released on it.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D +=
        (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger)
            {
                if (m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    m_OpenPassiveTrigger = false;
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };
        UIEventListener.Get(_Button).onClick +=
        (GameObject go) =>
        {
            // Clicks only count while the player has control and is standing or walking, which
            // ignores clicks during the ride, drags or other scripted moves.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
                {
                    OnClickButtonEvent();
                    App.MgrAudio.Play("touch_blinking", false);
                }
            }
        };
    }

    void Init()
    {
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_UICamera = Camera.main.GetComponent<UICamera>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ScenePlaySeesawAni = GetComponent<Animator>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        // Disabled until the foot enters the start trigger, so the button cannot be clicked or
        // dropped on beforehand.
        m_ButtonCo.enabled = false;
    }

    void FixedUpdate()
    {
        // player
        if (m_Open)
        {
            // Re-forced every step so the player controller keeps walking in the direction set by
            // OnClickButtonEvent until the arrival check below succeeds.
            m_PlayerControl._State = Player_Controller.State.Walk;
            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.localScale = new Vector3(1, 1, 1);
                m_Player.transform.position = _StartPos.position;
                m_CameraFollow._IsFollow = false;
                // Keeps the camera's own z so that only x and y move during the pan.
                Vector3 endPos = new Vector3(_EndPos.position.x, _EndPos.position.y, m_UICamera.transform.position.z);
                // Moves the UI camera to the end point over 2 seconds while camera follow is
                // switched off.
                TweenPosition.Begin(m_UICamera.gameObject, 2, endPos, true); 
                StartCoroutine(IE_RestPlayerState());
                // Cleared so that arrival handling runs once per ride.
                m_Open = false;
            }
        }
    }

    void OnClickButtonEvent()
    {
        TweenAlpha.Begin(_Button, 0.2f, 0);
        m_ButtonCo.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
        // Already close enough: start the ride at once instead of walking.
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
            m_Player.transform.position = _StartPos.position;
            m_CameraFollow._IsFollow = false;
            Vector3 endPos = new Vector3(_EndPos.position.x, _EndPos.position.y, m_UICamera.transform.position.z);
            TweenPosition.Begin(m_UICamera.gameObject, 2, endPos, true); 
            StartCoroutine(IE_RestPlayerState());
            m_Open = false;
        }
        else
        {
            // Walks toward the start point; for example, a player at x=3 with the start at x=1
            // walks left.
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

    IEnumerator IE_RestPlayerState()
    {
        // Waits 0.2 seconds after the player stops before loading the ride prefab.
        yield return new WaitForSeconds(0.2f);
        App.MgrPrefab.Create(gameObject,
            "Player_PlaySeesaw Load",
            (GameObject go) =>
            {
                _LoadPlaySeesaw = go;
                _LoadPlaySeesaw.transform.localPosition = new Vector3(0, 0, 0);
                m_LoadPlaySeesawAni = _LoadPlaySeesaw.GetComponent<Animator>();
                // Both animators play the same clip at the same 0.8 speed so the scene seesaw and
                // the loaded prefab stay in step.
                m_ScenePlaySeesawAni.speed = 0.8f;
                m_ScenePlaySeesawAni.Play("Player_PlaySeesaw");
                m_LoadPlaySeesawAni.speed = 0.8f;
                m_LoadPlaySeesawAni.Play("Player_PlaySeesaw");
                _PachycephalosaurSp.enabled = false;
                // The real player is hidden while the prefab animation shows the ride.
                m_Player.SetActive(false);
            });
    }

    /// <summary>
    /// Places the player at the end point, faces it with x scale 1 and shows it again, then defers
    /// the cleanup to IE_Delaty.
    /// </summary>
    public void RestPlayerPos()
    {
        m_Player.transform.position = _EndPos.position;
        m_Player.transform.localRotation = _EndPos.localRotation;
        m_Player.transform.localScale = new Vector3(1, 1, 1);
        m_Player.SetActive(true);
        _PachycephalosaurSp.enabled = true;
        StartCoroutine(IE_Delaty());
    }

    IEnumerator IE_Delaty()
    {
        // The player is visible again for 0.1 seconds before the prefab is unloaded and control
        // returns.
        yield return new WaitForSeconds(0.1f);
        App.MgrPrefab.Unload(_LoadPlaySeesaw, 0);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        m_CameraFollow._IsFollow = true;
        m_OpenPassiveTrigger = true;
    }

    IEnumerator IE_PlayerLoading()
    {
        // Waits one second after the drop, then runs the same steps as a click.
        yield return new WaitForSeconds(1);
        OnClickButtonEvent();
    }
}
