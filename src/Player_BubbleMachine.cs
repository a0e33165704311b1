using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_BubbleMachine : MonoBehaviour
{
    /// <summary>
    /// These are the walk targets on each side. The one nearer the player at activation is chosen,
    /// and the matching end transform is where the camera travels and the player reappears.
    /// </summary>
    public Transform _StartLeft;
    public Transform _StartRight;
    public Transform _EndLeft;
    public Transform _EndRight;
    public GameObject _LoadLeftParent;
    public GameObject _LoadRightParent;
    /// <summary>
    /// _Button needs a Collider2D and a TweenScale, because Init fetches both and the handlers use
    /// them.
    /// </summary>
    public GameObject _Button;
    public GameObject _ControlRod;

    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private GameObject m_Player;
    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;
    private GameObject m_LoadPlayerJump;
    private Animator m_LoadPlayerJumpLeftAni;
    private Animator m_LoadPlayerJumpRightAni;

    /// <summary>
    /// m_Open is true while FixedUpdate walks the player. m_Left and m_Right say which start point
    /// is the target.
    /// </summary>
    private bool m_Open = false;
    private bool m_Left = false;
    private bool m_Right = false;
    /// <summary>
    /// Set false only by the drop path and set true again at the end of IE_Delaty, so a second drop
    /// can't restart the sequence while it runs.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// This is the arrival radius in world units. Within it, the player is snapped exactly onto the
    /// start transform.
    /// </summary>
    private float m_MinDis = 0.2f;

    private void Start()
    {
        Init();

        Collider2DEvent.Get(this.gameObject).Event_TriggerStay2D += (go, other) =>
        {
            // The PlayerControl check means the button isn't shown again once system control has
            // been taken. The exit handler has the same check, so exits during the sequence don't
            // hide it here; OnClickButtonEvent does that.
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1f);
                m_ButtonCo.enabled = true;
            }
        };

        Collider2DEvent.Get(this.gameObject).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonScale.enabled = false;
                TweenAlpha.Begin(_Button, 0.2f, 0f);
                m_ButtonCo.enabled = false;
            }
        };

        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (go, other) =>
        {
            // Drop path: the dragged player's collider overlaps the button after the drag has
            // ended. Control is taken at once, which also blocks the click handler. The same
            // sequence then runs after IE_PlayerLoading's 1 s wait.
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
                // Clicks count only while the player is stopped or walking. Any other state, such
                // as mid-drag, ignores them.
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
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        // The button starts non-interactive until the stay trigger enables it.
        m_ButtonScale.enabled = false;
        m_ButtonCo.enabled = false;
    }

    private void FixedUpdate()
    {
        if (m_Open == true)
        {
            // Walk is forced on every physics step while m_Open is set. OnClickButtonEvent has
            // already set _Left or _Right to give the direction.
            m_PlayerControl._State = Player_Controller.State.Walk;

            if (m_Left == true)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _StartLeft.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _StartLeft.position;
                    m_Player.transform.localRotation = _StartLeft.localRotation;
                    // Scale x is 1 at the left start and -1 at the right, so the player is
                    // mirrored on the right side.
                    m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                    StartCoroutine(IE_ArriveTargetPos(true));
                    m_Left = false;
                    // Clearing m_Open ends the walk loop. From here IE_ArriveTargetPos drives the
                    // sequence.
                    m_Open = false;
                }
            }

            if (m_Right == true)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _StartRight.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");
                    m_Player.transform.position = _StartRight.position;
                    m_Player.transform.localRotation = _StartRight.localRotation;
                    m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);

                    StartCoroutine(IE_ArriveTargetPos(false));
                    m_Right = false;
                    m_Open = false;
                }
            }
        }
    }

    private void OnClickButtonEvent()
    {
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_ButtonCo.enabled = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        // The nearer start point wins. Because the comparison is strict, equal distances pick the
        // right side. For example, left 3 and right 5 picks left.
        float left = Vector3.Distance(m_Player.transform.position, _StartLeft.position);
        float right = Vector3.Distance(m_Player.transform.position, _StartRight.position);

        if (Mathf.Abs(left) < Mathf.Abs(right))
        {
            m_Left = true;
            if (Mathf.Abs(left) < m_MinDis)
            {
                // This branch runs when the player is already within m_MinDis. It snaps and starts
                // the sequence at once without walking, so m_Open stays false.
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartLeft.position;
                m_Player.transform.localRotation = _StartLeft.localRotation;
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                StartCoroutine(IE_ArriveTargetPos(true));
                m_Left = false;
            }
            else
            {
                // The direction is chosen from x alone. For example, a player at x 4 with
                // _StartLeft at x 1 gets _Left true and walks left until FixedUpdate sees arrival.
                if (m_Player.transform.position.x > _StartLeft.position.x)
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
        else
        {
            m_Right = true;
            if (Mathf.Abs(right) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartRight.position;
                m_Player.transform.localRotation = _StartRight.localRotation;
                m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);

                StartCoroutine(IE_ArriveTargetPos(false));
                m_Right = false;
            }
            else
            {
                if (m_Player.transform.position.x > _StartRight.position.x)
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

    private IEnumerator IE_ArriveTargetPos(bool left)
    {
        yield return new WaitForSeconds(0.2f);

        if (left == true)
        {
            App.MgrPrefab.Create(_LoadLeftParent, "Player_BubbleMachine Load", (player) =>
            {
                m_LoadPlayerJump = player;
                // Both sides use the same local position, taken relative to their own parent
                // (_LoadLeftParent or _LoadRightParent).
                m_LoadPlayerJump.transform.localPosition = new Vector3(6.6f, -2.08f, 0f);
                m_LoadPlayerJump.transform.localScale = new Vector3(1f, 1f, 1f);
                m_LoadPlayerJumpLeftAni = m_LoadPlayerJump.GetComponent<Animator>();
                m_LoadPlayerJumpLeftAni.Play("Player_BubbleMachine");
                // The real player is hidden and camera follow stops for the whole animation.
                // IE_Delaty restores both.
                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                StartCoroutine(IE_Delaty(true));
            });
        }
        else
        {
            App.MgrPrefab.Create(_LoadRightParent, "Player_BubbleMachine Load", (player) =>
            {
                m_LoadPlayerJump = player;
                m_LoadPlayerJump.transform.localPosition = new Vector3(6.6f, -2.08f, 0f);
                m_LoadPlayerJump.transform.localScale = new Vector3(1f, 1f, 1f);
                m_LoadPlayerJumpLeftAni = m_LoadPlayerJump.GetComponent<Animator>();
                m_LoadPlayerJumpLeftAni.Play("Player_BubbleMachine");
                m_Player.SetActive(false);
                m_CameraFollow._IsFollow = false;
                StartCoroutine(IE_Delaty(false));
            });
        }
    }

    private IEnumerator IE_Delaty(bool left)
    {
        yield return new WaitForSeconds(1.4f);
        iTween.RotateAdd(_ControlRod, new Vector3(0f, 0f, -50f), 0.2f);
        if (left == true)
        {
            Vector3 cameraPos = new Vector3(_EndLeft.position.x, _EndLeft.position.y, m_CameraFollow.transform.position.z);
            TweenPosition.Begin(m_CameraFollow.gameObject, 2.8f, cameraPos, true);
        }
        else
        {
            Vector3 cameraPos = new Vector3(_EndRight.position.x, _EndRight.position.y, m_CameraFollow.transform.position.z);
            TweenPosition.Begin(m_CameraFollow.gameObject, 2.8f, cameraPos, true);
        }

        // The 3 s wait outlasts the 2.8 s camera tween, so the player reappears after the camera
        // has arrived.
        yield return new WaitForSeconds(3f);
        if (left == true)
        {
            m_Player.transform.position = _EndLeft.position;
            m_Player.transform.localRotation = _EndLeft.localRotation;
        }
        else
        {
            m_Player.transform.position = _EndRight.position;
            m_Player.transform.localRotation = _EndRight.localRotation;
        }
        m_Player.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        // The +50° turn undoes the earlier -50°, leaving the rod at its starting angle.
        iTween.RotateAdd(_ControlRod, new Vector3(0f, 0f, 50f), 0.2f);
        yield return new WaitForSeconds(0.2f);

        App.MgrPrefab.Unload(m_LoadPlayerJump);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
    }

    private IEnumerator IE_PlayerLoading()
    {
        // Waits 1 s after a drop before running the same steps as a click.
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
}
