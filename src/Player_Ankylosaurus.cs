/*
 * Runs an ankylosaurus interaction. When the player's foot is inside _Trigger, a button fades in.
 * A click or a drag-release onto the button hands the player to system control. OnClickButtonEvent
 * loads two animation prefabs and then either starts the lying-down sequence at once or sets a
 * facing and lets FixedUpdate walk the player to _EndTr. FixedUpdate then walks the player to
 * _StartTr, hides the real player and scene ankylosaurus, and plays the loaded clips; IE_UnloadAni
 * restores everything afterwards. The flags m_Open and m_Stop select the walking phase.
 */
using UnityEngine;
using System.Collections;
public class Player_Ankylosaurus : MonoBehaviour
{
    /// <summary>
    /// Idle allows random idle clips. LyingDown is set when the player reaches _EndTr and is
    /// cleared by IE_UnloadAni after its 2.2 second wait.
    /// </summary>
    public enum AnkylosaurusState { Idle, LyingDown }
    public GameObject _Button;
    public GameObject _Trigger;
    public GameObject _AnkylosaurusScene;
    public GameObject _AnkylosaurusParent;
    public GameObject _PlayerPlayParent;
    public GameObject _Visible;
    public Transform _StartTr;
    public Transform _EndTr;
    public Transform _CameraTr;

    private GameObject m_Player;
    private GameObject m_LoadAnkylosaurus;
    private GameObject m_LoadPlayerPlay;
    private Player_Controller m_PlayerControl;
    private Animator m_LoadAnkylosaurusAni;
    private Animator m_SceneAnkylosaurusAni;
    private Animator m_LoadPlayerPlayAni;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private CameraFollow m_CameraFollow;
    private AnkylosaurusState m_State;
    /// <summary>
    /// Cleared when the drag-release route fires and set again only at the end of IE_UnloadAni, so
    /// that route starts one sequence per cycle.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// True while the player walks toward _EndTr; FixedUpdate clears it on arrival.
    /// </summary>
    private bool m_Open;
    /// <summary>
    /// True while the player walks toward _StartTr after reaching _EndTr; cleared when the loaded
    /// clips start.
    /// </summary>
    private bool m_Stop;
    /// <summary>
    /// Arrival radius in world units, used for both walk targets.
    /// </summary>
    private float m_MinDis = 0.2f;
    /// <summary>
    /// Fed by the VisibleEvent handlers below; random idles are skipped while it is false.
    /// </summary>
    private bool m_Visible;
    void Start()
    {
        Init();

        VisibleEvent.Get(_Visible).Event_BecameInvisible += delegate ()
        {
            m_Visible = false;
        };
        VisibleEvent.Get(_Visible).Event_BecameVisible += delegate ()
        {
            m_Visible = true;
        };

        // Random idle clips, with bounds 4 and 6 passed to RandomMethod. They are skipped during
        // the lying-down sequence, while the player is disabled, or while the ankylosaurus is off
        // screen.
        App.MgrTool.RandomMethod(gameObject, delegate ()
        {
            // Int Random.Range excludes its upper bound, so aniIndex is 1, 2 or 3, giving
            // Ankylosaurus_Idle01 to Ankylosaurus_Idle03.
            int aniIndex = Random.Range(1, 4);
            if (m_State == AnkylosaurusState.Idle && m_PlayerControl._Disable == false && m_Visible == true)
                m_SceneAnkylosaurusAni.Play("Ankylosaurus_Idle0" + aniIndex);
        }, 4f, 6f);

        // Both foot handlers ignore the foot once system control has taken over, leaving the
        // button state to OnClickButtonEvent.
        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1f);
            }
        };
        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0f);
            }
        };
        // Drag-release route: dropping the player on the button in state DragEnd waits one second
        // in IE_PlayerLoading, then runs the same path as a click.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger == true && m_PlayerControl._Disable == false && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading());
            }
        };
        // Clicks count only under player control and while the player stands or walks.
        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
                {
                    OnClickButtonEvent();
                    App.MgrAudio.Play("touch_blinking");
                }
            }
        };
    }

    void Init()
    {
        // The button starts with its collider and scale tween off, so it cannot be clicked until
        // the foot enters _Trigger.
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();

        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_SceneAnkylosaurusAni = _AnkylosaurusScene.GetComponent<Animator>();
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
    }

    void FixedUpdate()
    {
        // First walk phase, targeting _EndTr. Until the player is within m_MinDis, State is reset
        // to Walk each physics step, keeping the facing chosen in OnClickButtonEvent.
        if (m_Open == true)
        {
            float disX = Vector3.Distance(m_Player.transform.position, _EndTr.position);
            if (Mathf.Abs(disX) < m_MinDis)
            {
                // On arrival the player faces right with sorting order 30, and the camera stops
                // following and tweens over 1.2 s to _CameraTr at z -12. Setting m_Stop here lets
                // the block below run in this same step.
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
                m_Player.GetComponent<SpriteRenderer>().sortingOrder = 30;
                m_PlayerControl._Right = true;
                m_PlayerControl._Left = false;
                m_PlayerControl._State = Player_Controller.State.Walk;
                m_State = AnkylosaurusState.LyingDown;
                m_CameraFollow._IsFollow = false;

                Vector3 camerPos = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -12);
                TweenPosition.Begin(m_CameraFollow.gameObject, 1.2f, camerPos);
                m_Stop = true;
                m_Open = false;
            }
            else
            {
                m_PlayerControl._State = Player_Controller.State.Walk;
            }
        }

        // Second walk phase, toward _StartTr. On arrival the player is snapped there, the loaded
        // clips start, and the real player and scene ankylosaurus are hidden. It uses
        // m_LoadAnkylosaurusAni and m_LoadPlayerPlayAni, so both prefab callbacks must have run by
        // then.
        if (m_Stop == true)
        {
            float disX = Vector3.Distance(m_Player.transform.position, _StartTr.position);
            if (Mathf.Abs(disX) < m_MinDis)
            {
                m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartTr.position;
                m_Player.transform.localRotation = Quaternion.identity;
                m_LoadAnkylosaurusAni.Play("Ankylosaurus_LyingDown");
                m_LoadPlayerPlayAni.Play("Player_Ankylosaurus");
                m_Player.SetActive(false);
                _AnkylosaurusScene.SetActive(false);
                m_Stop = false;
                StartCoroutine(IE_UnloadAni());
            }
            else
            {
                m_PlayerControl._State = Player_Controller.State.Walk;
            }
        }
    }
    /// <summary>
    /// Shared by click and drag-release. Both prefabs are requested before the distance check, and
    /// their Animators are stored only inside the callbacks.
    /// </summary>
    void OnClickButtonEvent()
    {
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        App.MgrPrefab.Create(_AnkylosaurusParent, "Ankylosaurus Load", delegate (GameObject ankylosaurus)
        {
            m_LoadAnkylosaurus = ankylosaurus;
            m_LoadAnkylosaurus.transform.localPosition = new Vector3(0, 0, 0);
            m_LoadAnkylosaurus.transform.localScale = new Vector3(1f, 1f, 1f);
            m_LoadAnkylosaurusAni = m_LoadAnkylosaurus.GetComponent<Animator>();
        });
        App.MgrPrefab.Create(_PlayerPlayParent, "PlayerPlay Load", delegate (GameObject playerPlay)
        {
            m_LoadPlayerPlay = playerPlay;
            m_LoadPlayerPlay.transform.localPosition = new Vector3(0, 0, 0);
            m_LoadPlayerPlay.transform.localScale = new Vector3(1f, 1f, 1f);
            m_LoadPlayerPlayAni = m_LoadPlayerPlay.GetComponent<Animator>();
        });

        // If the player already stands at _EndTr, the first phase is skipped and m_Stop is set
        // directly. Otherwise the player faces _EndTr (left when to its right) and FixedUpdate
        // takes over.
        float disX = Vector3.Distance(m_Player.transform.position, _EndTr.position);
        if (Mathf.Abs(disX) < m_MinDis)
        {
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Player.GetComponent<SpriteRenderer>().sortingOrder = 30;
            m_PlayerControl._Right = true;
            m_PlayerControl._Left = false;
            m_PlayerControl._State = Player_Controller.State.Walk;
            m_State = AnkylosaurusState.LyingDown;
            m_CameraFollow._IsFollow = false;
            Vector3 camerPos = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -12);
            TweenPosition.Begin(m_CameraFollow.gameObject, 1.2f, camerPos);
            m_Stop = true;
        }
        else
        {
            if (m_Player.transform.position.x > _EndTr.position.x)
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

    /// <summary>
    /// After 2.2 s the state returns to Idle and the camera pans to _EndTr over 0.7 s, keeping its
    /// z. The player then reappears at _EndTr with order 50 and the prefabs are unloaded. Camera
    /// follow, the drag-release guard and player control are restored, with the player stopped,
    /// idle and facing neither way.
    /// </summary>
    IEnumerator IE_UnloadAni()
    {
        yield return new WaitForSeconds(2.2f);
        m_State = AnkylosaurusState.Idle;

        m_CameraFollow._IsFollow = false;
        Vector3 camerPos = new Vector3(_EndTr.position.x, _EndTr.position.y,
            m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.7f, camerPos);
        yield return new WaitForSeconds(0.7f);
        m_Player.transform.position = _EndTr.position;
        m_Player.transform.localRotation = Quaternion.identity;
        m_Player.GetComponent<SpriteRenderer>().sortingOrder = 50;
        m_Player.SetActive(true);
        _AnkylosaurusScene.SetActive(true);
        App.MgrPrefab.Unload(m_LoadAnkylosaurus);
        App.MgrPrefab.Unload(m_LoadPlayerPlay);
        m_CameraFollow._IsFollow = true;
        m_OpenPassiveTrigger = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
    }

    /// <summary>
    /// One-second delay for the drag-release route before the shared click logic.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
}
