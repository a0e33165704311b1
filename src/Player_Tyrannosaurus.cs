/*
 * Runs a scripted tyrannosaurus scare. The button appears while the player's foot stays in the
 * _StartPos trigger under player control; a click or a drag released over it starts the sequence.
 * The player is snapped to _StartPos, or walked there through m_Open in FixedUpdate. Then
 * IE_Delaty, IE_PlayerAni and IE_UnloadAni run in turn, each started from the previous
 * prefab-creation callback. They swap the scene tyrannosaurus for a loaded one and the player for
 * a frightened-player prefab, then restore both, place the player at _EndPos, pan the camera there
 * and return control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Tyrannosaurus : MonoBehaviour
{
    /// <summary>
    /// The markers are GameObjects, so their positions are read through .transform.
    /// </summary>
    public GameObject _StartPos;
    public GameObject _EndPos;
    public GameObject _Button;
    public GameObject _PlayerParent;
    public GameObject _LoadPlayer;
    public GameObject _TyrannosaurusHead;
    public GameObject _SceneTyrannosaurus;
    public GameObject _LoadTyrannosaurus;

    private Animator m_SceneTyrannosaurusAni;
    private Animator m_LoadTyrannosaurusAni;
    private Animator m_LoadPlayerAni;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private GameObject m_Player;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;
    private bool m_Open;
    private bool m_OpenPassiveTrigger = true;
    private float m_MinDis = 0.2f;

    // Use this for initialization
    void Start()
    {
        Init();

        // Switches the scene Animator off when the head leaves view and back on when it returns;
        // Init starts it disabled.
        VisibleEvent.Get(_TyrannosaurusHead).Event_BecameInvisible += () =>
        {
            m_SceneTyrannosaurusAni.enabled = false;
        };

        VisibleEvent.Get(_TyrannosaurusHead).Event_BecameVisible += () =>
        {
            m_SceneTyrannosaurusAni.enabled = true;
        };

        // Because this uses TriggerStay with a PlayerControl check, the button reappears on the
        // first step after control returns if the foot is still inside the trigger.
        Collider2DEvent.Get(_StartPos).Event_TriggerStay2D += (go, other) =>
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                TweenAlpha.Begin(_Button, 0.2f, 1);
                m_ButtonScale.enabled = true;
                m_ButtonCo.enabled = true;
            }
        };

        // Exit also requires PlayerControl, so leaving during the sequence leaves the button
        // alone; OnClickButtonEvent has already hidden it.
        Collider2DEvent.Get(_StartPos).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                TweenAlpha.Begin(_Button, 0.2f, 0);
                m_ButtonScale.enabled = false;
                m_ButtonCo.enabled = false;
            }
        };

        // Fires every physics step while the player overlaps the button; DragEnd plus
        // m_OpenPassiveTrigger give one start after IE_PlayerLoading's 1 s delay.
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
        m_SceneTyrannosaurusAni = _SceneTyrannosaurus.GetComponent<Animator>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        // The button's TweenScale is switched on and off together with its collider.
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_ButtonScale.enabled = false;
        m_ButtonCo.enabled = false;
        m_SceneTyrannosaurusAni.enabled = false;
    }

    void FixedUpdate()
    {
        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;
            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.transform.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _StartPos.transform.position;
                m_Player.transform.localRotation = _StartPos.transform.localRotation;
                // Facing is fixed at x=-1 both here and in OnClickButtonEvent.
                m_Player.transform.localScale = new Vector3(-1, 1, 1);

                StartCoroutine(IE_Delaty());
                // Clearing m_Open makes IE_Delaty start only once per approach.
                m_Open = false;
            }
        }
    }

    /// <summary>
    /// Hides the button, stops its scale tween and takes control; it then starts at once or walks
    /// the player to _StartPos first.
    /// </summary>
    void OnClickButtonEvent()
    {
        TweenAlpha.Begin(_Button, 0.2f, 0);
        m_ButtonScale.enabled = false;
        m_ButtonCo.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float dis = Vector3.Distance(m_Player.transform.position, _StartPos.transform.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _StartPos.transform.position;
            m_Player.transform.localRotation = _StartPos.transform.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);

            StartCoroutine(IE_Delaty());
        }
        else
        {
            if (m_Player.transform.position.x > _StartPos.transform.position.x)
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

    IEnumerator IE_Delaty()
    {
        yield return new WaitForSeconds(0.2f);

        // The loaded copy is created under this object and takes the scene tyrannosaurus's
        // localPosition. The scene tyrannosaurus is then hidden and its Animator stopped, so only
        // one of the two is shown.
        App.MgrPrefab.Create(gameObject, "Tyrannosaurus Load", (tyrannosaurus) =>
        {
            _LoadTyrannosaurus = tyrannosaurus;
            _LoadTyrannosaurus.transform.localPosition = _SceneTyrannosaurus.transform.localPosition;
            m_LoadTyrannosaurusAni = _LoadTyrannosaurus.GetComponent<Animator>();
            m_LoadTyrannosaurusAni.Play("Tyrannosaurus_Frigte Load");
            m_SceneTyrannosaurusAni.enabled = false;
            _SceneTyrannosaurus.SetActive(false);

            // Started from the callback, after _LoadTyrannosaurus is assigned, because
            // IE_UnloadAni unloads it.
            StartCoroutine(IE_PlayerAni());
        });
    }

    IEnumerator IE_PlayerAni()
    {
        yield return new WaitForSeconds(0.4f);

        App.MgrPrefab.Create(_PlayerParent, "Player_Frightened Load", (loadplayer) =>
        {
            _LoadPlayer = loadplayer;
            // Placed at its parent's origin.
            _LoadPlayer.transform.localPosition = new Vector3(0, 0, 0);
            m_LoadPlayerAni = _LoadPlayer.GetComponent<Animator>();
            m_LoadPlayerAni.Play("Player_Frightened");
            // Camera follow stays off while the player is hidden; IE_UnloadAni re-enables it as
            // its last step.
            m_CameraFollow._IsFollow = false;
            m_Player.SetActive(false);

            StartCoroutine(IE_UnloadAni());
        });
    }

    /// <summary>
    /// Timeline from the frightened prefab: _PlayerAudio is set at 2.3 s; at 3.5 s the loaded
    /// tyrannosaurus is unloaded and the scene one restored; at 4.9 s the player appears at _EndPos
    /// and a 0.3 s camera tween starts; at 5.2 s the frightened prefab is unloaded and control
    /// returns.
    /// </summary>
    IEnumerator IE_UnloadAni()
    {
        yield return new WaitForSeconds(2.3f);
        m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Suprise;
        yield return new WaitForSeconds(1.2f);
        App.MgrPrefab.Unload(_LoadTyrannosaurus);
        _SceneTyrannosaurus.SetActive(true);
        // This is enabled regardless of head visibility; later visibility events switch it again.
        m_SceneTyrannosaurusAni.enabled = true;

        yield return new WaitForSeconds(1.4f);
        m_Player.transform.position = _EndPos.transform.position;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_Player.transform.localRotation = _EndPos.transform.localRotation;
        m_Player.transform.localScale = new Vector3(-1, 1, 1);
        m_Player.SetActive(true);

        //摄像机移动
        Vector3 v3 = new Vector3(_EndPos.transform.position.x, _EndPos.transform.position.y, m_CameraFollow.transform.position.z);
		TweenPosition.Begin(m_CameraFollow.gameObject, 0.3f, v3);

        // Matches the 0.3 s tween so the camera arrives before follow is switched back on.
        yield return new WaitForSeconds(0.3f);
        App.MgrPrefab.Unload(_LoadPlayer);
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._Right = false;
        m_PlayerControl._Left = false;
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
    }

    /// <summary>
    /// The 1 s delay between a drag release and the start; m_OpenPassiveTrigger is already cleared,
    /// so repeated stay events schedule no more.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1);
        OnClickButtonEvent();
    }
}
