/*
 * Runs a scene in which the player and a sea monster meet. The button logic matches a trigger
 * zone, click and drag-drop design, gated by the public `m_isTrigger`. Using the button walks the
 * player to `_PlayerStartTr`, tracked by `m_Open` in `FixedUpdate`. `SeaMonsterEvent` then sends
 * the `Monster` toward `_SeaMonsterStartTr`, tracked by `m_SeaMove`. When both are in place, the
 * real player and monster are hidden while two prefabs loaded through `App.MgrPrefab.Create`
 * animate. `IE_UnloadAni` then restores both, unloads the prefabs and returns control. The
 * sea-monster prefab callback plays `m_LoadPlayerAni`, so the player prefab's callback must have
 * run first.
 */
using System.Collections;
using UnityEngine;

public class Player_SeaMonster : MonoBehaviour
{
    public GameObject _Button;
    /// <summary>
    /// When false, the trigger zone neither shows nor hides the button, though a click or drop can
    /// still start the scene.
    /// </summary>
    [HideInInspector]
    public bool m_isTrigger = true;

    public GameObject _Trigger;

    public GameObject _SeaMonsterParent;

    public GameObject _PlayerParent;

    public Monster _Monster;

    public Transform _SeaMonsterStartTr;

    public Transform _PlayerStartTr;

    public Transform _CameraTr;

    private GameObject m_Player;
    private GameObject m_LoadSeaMonster;
    private GameObject m_LoadPlayer;
    private Animator m_LoadSeaMonsterAni;
    private Animator m_LoadPlayerAni;
    private Player_Controller m_PlayerControl;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private CameraFollow m_CameraFollow;
    /// <summary>
    /// `m_Open` tracks the player walking to its start point; `m_SeaMove` tracks the monster
    /// swimming to its own.
    /// </summary>
    private bool m_Open;
    private bool m_SeaMove;
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// The same arrival radius is used for both the player and the monster.
    /// </summary>
    private float m_MinDis = 0.2f;

    #region Initialize
    private void Start()
    {
        Init();
        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            // Stay repeats while overlapping, so the button comes back once control returns and
            // the foot is still inside.
            if (other.tag == "Player_Foot" && m_isTrigger)
            {
                if (m_PlayerControl._ControlMode != Player_Controller.ControlMode.PlayerControl) return;
                ButtonHideAndShow(true, 1);
            }
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot" && m_isTrigger)
            {
                if (m_PlayerControl._ControlMode != Player_Controller.ControlMode.PlayerControl) return;
                ButtonHideAndShow(false, 0);
            }
        };
        // A drop after a drag starts the scene one second later through `IE_PlayerLoading`. The
        // flag is cleared first, so repeated stay events don't queue more runs.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player")
            {
                if (m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    m_OpenPassiveTrigger = false;
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };
        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;
            // Only a stopped or walking player can start the scene by click.
            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
            {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking", false, 1, 1);
            }
        };
    }
    private void Init()
    {
        // Needs a `Player`-tagged object and a main camera with `CameraFollow`.
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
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
            // `Walk` is forced every step so the player keeps heading in the direction
            // `OnClickButtonEvent` set until within `m_MinDis`.
            m_PlayerControl._State = Player_Controller.State.Walk;
            float dis = Vector3.Distance(m_Player.transform.position, _PlayerStartTr.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _PlayerStartTr.position;
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
                m_Player.transform.localRotation = Quaternion.identity;
                // The player prefab is placed at the local origin of `_PlayerParent`, and its
                // `Animator` is kept so the sea-monster callback can start the shared animation.
                App.MgrPrefab.Create(_PlayerParent, "Player_SeaMonster Load", (player) =>
                {
                    m_LoadPlayer = player;
                    m_LoadPlayer.transform.localPosition = new Vector3(0, 0, 0);
                    m_LoadPlayer.transform.localScale = new Vector3(1, 1, 1);
                    m_LoadPlayerAni = m_LoadPlayer.GetComponent<Animator>();
                }, PrefabFrom.Auto);
                m_CameraFollow._IsFollow = false;
                Vector3 cameraPos = new Vector3(_CameraTr.position.x, _CameraTr.position.y, m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, cameraPos);
                // Runs after the camera tween starts: either the monster is already in place, or
                // it is sent swimming and `m_SeaMove` is set.
                SeaMonsterEvent();
                m_Open = false;
            }
        }
        if (m_SeaMove == true)
        {
            // The `Monster` component moves the monster itself; this only checks whether it has
            // reached `_SeaMonsterStartTr`.
            float dis = Vector3.Distance(_Monster._Monster.transform.position, _SeaMonsterStartTr.position);
            if (Mathf.Abs(dis) < m_MinDis)
            {
                _Monster._Monster.transform.localScale = new Vector3(1, 1, 1);
                _Monster._Right = true;
                _Monster._Left = false;
                _Monster._Move = false;
                // Cleared before the prefab request, so later physics steps don't create a second
                // sea-monster prefab.
                m_SeaMove = false;
                App.MgrPrefab.Create(_SeaMonsterParent, "SeaMonster Load", (seaMonster) =>
                {
                    m_LoadSeaMonster = seaMonster;
                    m_LoadSeaMonster.transform.localPosition = new Vector3(0, 0, 0);
                    m_LoadSeaMonster.transform.localScale = new Vector3(1, 1, 1);
                    m_LoadSeaMonsterAni = m_LoadSeaMonster.GetComponent<Animator>();
                    m_LoadSeaMonsterAni.Play("SeaMonster_Up");
                    // Both real objects are hidden while the prefabs animate, and `IE_UnloadAni`
                    // shows them again.
                    _Monster._Monster.SetActive(false);
                    m_LoadPlayerAni.Play("Player_SeaMonster");
                    m_Player.SetActive(false);
                    StartCoroutine(IE_UnloadAni());
                }, PrefabFrom.Auto);
            }
        }
    }
    #endregion

    #region Event
    /// <summary>
    /// Hides the button and takes control, then either starts at once when the player is within
    /// range, or sets a walk direction and lets `FixedUpdate` finish.
    /// </summary>
    void OnClickButtonEvent()
    {
        ButtonHideAndShow(false, 0);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        float dis = Vector3.Distance(m_Player.transform.position, _PlayerStartTr.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.position = _PlayerStartTr.position;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
            m_Player.transform.localRotation = Quaternion.identity;
            App.MgrPrefab.Create(_PlayerParent, "Player_SeaMonster Load", (player) =>
            {
                m_LoadPlayer = player;
                m_LoadPlayer.transform.localPosition = new Vector3(0, 0, 0);
                m_LoadPlayer.transform.localScale = new Vector3(1, 1, 1);
                m_LoadPlayerAni = m_LoadPlayer.GetComponent<Animator>();
            }, PrefabFrom.Auto);
            m_CameraFollow._IsFollow = false;
            Vector3 cameraPos = new Vector3(_CameraTr.position.x, _CameraTr.position.y, m_CameraFollow.transform.position.z);
            TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, cameraPos);
            SeaMonsterEvent();
        }
        else
        {
            // Walks toward the start: a player at x=5 with `_PlayerStartTr` at x=2 goes left.
            if (m_Player.transform.position.x > _PlayerStartTr.position.x)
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
    /// Brings the monster to `_SeaMonsterStartTr`. If it is already within range, it is stopped
    /// facing right and the prefab scene starts. Otherwise it is steered there, and `FixedUpdate`
    /// repeats these arrival steps.
    /// </summary>
    void SeaMonsterEvent()
    {
        float dis = Vector3.Distance(_Monster._Monster.transform.position, _SeaMonsterStartTr.position);
        if (Mathf.Abs(dis) < m_MinDis)
        {
            _Monster._Monster.transform.localScale = new Vector3(1, 1, 1);
            _Monster._Right = true;
            _Monster._Left = false;
            _Monster._Move = false;
            m_SeaMove = false;
            App.MgrPrefab.Create(_SeaMonsterParent, "SeaMonster Load", (seaMonster) =>
            {
                m_LoadSeaMonster = seaMonster;
                m_LoadSeaMonster.transform.localPosition = new Vector3(0, 0, 0);
                m_LoadSeaMonster.transform.localScale = new Vector3(1, 1, 1);
                m_LoadSeaMonsterAni = m_LoadSeaMonster.GetComponent<Animator>();
                m_LoadSeaMonsterAni.Play("SeaMonster_Up");
                _Monster._Monster.SetActive(false);
                m_LoadPlayerAni.Play("Player_SeaMonster");
                m_Player.SetActive(false);
                StartCoroutine(IE_UnloadAni());
            }, PrefabFrom.Auto);
        }
        else
        {
            // A monster at x=10 with the start at x=4 moves left with its x scale flipped to -1 to
            // face that way.
            if (_Monster._Monster.transform.position.x > _SeaMonsterStartTr.position.x)
            {
                _Monster._Left = true;
                _Monster._Right = false;
                // Speed 6 is used only for this approach; `IE_UnloadAni` drops it to 2 when the
                // monster reappears.
                _Monster._Speed = 6;
                _Monster._Monster.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                _Monster._Left = false;
                _Monster._Right = true;
                _Monster._Speed = 6;
                _Monster._Monster.transform.localScale = new Vector3(1, 1, 1);
            }
            m_SeaMove = true;
        }
    }
    /// <summary>
    /// show enables the button's collider and scale tween; alpha is the target alpha, 1 to show
    /// and 0 to hide.
    /// </summary>
    public void ButtonHideAndShow(bool show, int alpha)
    {
        // Called with (true, 1) while the foot is in the zone, and with (false, 0) on exit and
        // when the button is used.
        m_ButtonCo.enabled = show;
        m_ButtonScale.enabled = show;
        TweenAlpha.Begin(_Button, 0.2f, alpha);
    }
    #endregion

    #region Enumerator
    /// <summary>
    /// Timeline after the prefabs start: at 0.3 s the surprise sound plays, at 1.7 s the monster
    /// returns at speed 2, at 2.9 s the player returns and the camera heads back, and at 3.4 s
    /// control returns.
    /// </summary>
    IEnumerator IE_UnloadAni()
    {
        yield return new WaitForSeconds(0.3F);
        m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Suprise;
        yield return new WaitForSeconds(1.4F);
        _Monster._Monster.SetActive(true);
        _Monster._Move = true;
        _Monster._Speed = 2;
        // The sea-monster prefab is unloaded only after the real monster is active again, so the
        // monster stays on screen throughout.
        App.MgrPrefab.Unload(m_LoadSeaMonster, 0);
        yield return new WaitForSeconds(1.2F);
        m_Player.SetActive(true);
        App.MgrPrefab.Unload(m_LoadPlayer, 0);
        Vector3 cameraPos = new Vector3(_PlayerStartTr.position.x, _PlayerStartTr.position.y, m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, cameraPos);
        // Waiting out the 0.5 s camera tween before following resumes keeps the follow from
        // cutting the tween short.
        yield return new WaitForSeconds(0.5F);
        // Re-arms the drop path and gives control back; clearing `_Left` and `_Right` stops the
        // player from walking on.
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
    }
    /// <summary>
    /// Delays a drop-started activation by one second before the click path runs.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1f);
        OnClickButtonEvent();
    }
    #endregion
}
