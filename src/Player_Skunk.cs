/*
 * Runs a scripted skunk encounter. The button shows while the player's foot is in the _StartPos
 * trigger; a click or a drag released over it starts the sequence. The player is snapped to
 * _StartPos at once, or walked there through m_Open in FixedUpdate, and is then drawn at
 * sortingOrder 25 while the mask terrain fades down. The coroutines IE_Delaty, IE_SkunkAni and
 * IE_PlayerAni, each started from the previous one or its creation callback, create the skunk and
 * fainting-player prefabs, hide the scene skunk and the player, and fade the mask back up. At the
 * end they restore the player at _StartPos and unload both prefabs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Skunk : MonoBehaviour
{
    public GameObject _SkunkParent;
    public GameObject _PlayerFaintParent;
    public GameObject _SkunkLoad;
    public GameObject _SkunkScene;
    public GameObject _PlayerFaintLoad;
    public GameObject _Mask;
    public GameObject _Button;

    public Transform _StartPos;

    private Animator m_PlayerFaintAni;
    private Animator m_SkunkAni;
    private GameObject m_Player;
    private Collider2D m_ButtonCo;
    private Player_Controller m_PlayerControl;
    /// <summary>
    /// Terrain whose vertex alpha HideMask and ShowMask step once per physics step.
    /// </summary>
    private Ferr2DT_PathTerrain m_Mask;
    private bool m_Open;
    /// <summary>
    /// Each fade flag drives one step per FixedUpdate and clears itself when the alpha reaches its
    /// bound.
    /// </summary>
    private bool m_OpenHideMask;
    private bool m_OpenShowMask;
    private bool m_OpenPassiveTrigger = true;
    private float m_MinDis = 0.2f;

    // Use this for initialization
    void Start()
    {
        Init();

        // The trigger here is on _StartPos itself, not on this object.
        Collider2DEvent.Get(_StartPos.gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_Button, 0.2f, 1);
                m_ButtonCo.enabled = true;
            }
        };

        Collider2DEvent.Get(_StartPos.gameObject).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_Button, 0.2f, 0);
                m_ButtonCo.enabled = false;
            }
        };

        // Fires every physics step while the player overlaps the button; DragEnd plus
        // m_OpenPassiveTrigger give one start, after IE_PlayerLoading's 1 s delay.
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
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        // HideMask and ShowMask write vertexColor on this component every step, so _Mask must
        // carry one.
        m_Mask = _Mask.GetComponent<Ferr2DT_PathTerrain>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonCo.enabled = false;
    }

    void FixedUpdate()
    {
        // From alpha 1, the hide fade reaches 0.4 in about 30 steps, which is 0.6 s at a 0.02 s
        // fixed step. ShowMask is set only after at least 3.2 s of coroutine waits, so the two
        // fades do not overlap.
        if (m_OpenHideMask)
        {
            HideMask();
        }

        if (m_OpenShowMask)
        {
            ShowMask();
        }

        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;
            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _StartPos.position;
                m_Player.transform.localRotation = _StartPos.localRotation;
                // Facing is fixed at x=-1; this class has no side check.
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
                // Lowered to 25 for the sequence; IE_PlayerAni sets it back to 50.
                m_Player.GetComponent<SpriteRenderer>().sortingOrder = 25;

                // Clearing m_Open makes this branch run once.
                StartCoroutine(IE_Delaty());
                m_OpenHideMask = true;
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
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _StartPos.position;
            m_Player.transform.localRotation = _StartPos.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
            m_Player.GetComponent<SpriteRenderer>().sortingOrder = 25;

            StartCoroutine(IE_Delaty());
            m_OpenHideMask = true;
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

    IEnumerator IE_Delaty()
    {
        yield return new WaitForSeconds(0.2f);
        // The scene skunk is hidden in the callback, once the loaded skunk exists, and the next
        // coroutine starts there so that m_SkunkAni is set.
        App.MgrPrefab.Create(_SkunkParent, "Skunk Load", (GameObject go) =>
        {
            _SkunkLoad = go;
            m_SkunkAni = _SkunkLoad.GetComponent<Animator>();
            m_SkunkAni.Play("Skunk");
            _SkunkScene.SetActive(false);

            StartCoroutine(IE_SkunkAni());
        });
    }

    IEnumerator IE_SkunkAni()
    {
        yield return new WaitForSeconds(1);
        App.MgrPrefab.Create(_PlayerFaintParent, "Player_Faint Load", (GameObject go) =>
        {
            _PlayerFaintLoad = go;
            m_PlayerFaintAni = _PlayerFaintLoad.GetComponent<Animator>();
            m_PlayerFaintAni.Play("Player_Faint");
            // The player is hidden only after the fainting prefab has been created.
            m_Player.SetActive(false);

            StartCoroutine(IE_PlayerAni());
        });
    }

    IEnumerator IE_PlayerAni()
    {
        // Two seconds after the faint begins, the mask fades up (about 30 steps from 0.4 to 1),
        // and the player is restored 0.7 s later.
        yield return new WaitForSeconds(2);

        m_OpenShowMask = true;

        yield return new WaitForSeconds(0.7f);

        m_Player.SetActive(true);
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        // Undoes the sortingOrder 25 set when the sequence began.
        m_Player.GetComponent<SpriteRenderer>().sortingOrder = 50;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_Player.transform.position = _StartPos.position;
        m_Player.transform.localRotation = _StartPos.localRotation;
        m_Player.transform.localScale = new Vector3(-1, 1, 1);
        m_OpenPassiveTrigger = true;
        _SkunkScene.SetActive(true);
        // Both loaded prefabs are unloaded last, after the player and the scene skunk are visible
        // again.
        App.MgrPrefab.Unload(_PlayerFaintLoad);
        App.MgrPrefab.Unload(_SkunkLoad);
    }

    void HideMask()
    {
        m_Mask.vertexColor.a -= 0.02f;
        // Clamping at 0.4 stops the fade from overshooting and ends it; RecreatePath runs on every
        // step, including the final one.
        if (m_Mask.vertexColor.a < 0.4f)
        {
            m_Mask.vertexColor.a = 0.4f;
            m_OpenHideMask = false;
        }
        m_Mask.RecreatePath(true);
    }

    void ShowMask()
    {
        m_Mask.vertexColor.a += 0.02f;
        // Mirrors HideMask with a ceiling of 1.
        if (m_Mask.vertexColor.a > 1)
        {
            m_Mask.vertexColor.a = 1;
            m_OpenShowMask = false;
        }
        m_Mask.RecreatePath(true);
    }

    /// <summary>
    /// The 1 s delay between a drag release and the start; m_OpenPassiveTrigger is already cleared,
    /// so further stay events do not schedule more.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1);
        OnClickButtonEvent();
    }
}
