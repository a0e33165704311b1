/*
 * Drives a sleep-and-wake sequence for the Player-tagged object at one of two spots, _LeftPos and
 * _RightPos. With _First set, Init starts with the player already asleep on the left. Otherwise
 * the button is shown, and clicking it or dropping the player on it picks the nearer spot. The
 * player walks there through FixedUpdate if needed, and IE_SleepEnter follows once the sleeping
 * prefab loads. A food bubble then appears; pressing this object runs IE_SleepLeft, which plays
 * the wake animation, puts the player at the opposite spot and returns control. m_Left and m_Right
 * record the sleep side from sleep to wake-up.
 */
using UnityEngine;
using System.Collections;

public class Player_Sleep : MonoBehaviour
{
    public GameObject _SleepLeftParent;
    public GameObject _SleepRightParent;

    public GameObject _Sleep;
    public GameObject _Button;
    public GameObject _Trigger;
    public Transform _SleepTr;
    public Transform _LeftPos;
    public Transform _RightPos;
    /// <summary>
    /// InitFood picks one of the first three entries at random.
    /// </summary>
    public GameObject[] _Foods;

    /// <summary>
    /// When true, the scene opens with the player already asleep instead of showing the button.
    /// </summary>
    public bool _First = true;

    SpriteRenderer m_PlayerSp;

    Transform m_BubbleTr;

    Collider2D m_ButtonCo;
    /// <summary>
    /// Collider on this object; it is enabled only once a food bubble is shown, and pressing it
    /// wakes the player.
    /// </summary>
    Collider2D m_OnPressCo;
    TweenScale m_ButtonScale;

    GameObject m_Player;
    /// <summary>
    /// Food clone inside the bubble; it is destroyed when this object is pressed.
    /// </summary>
    GameObject m_Food;
    GameObject m_LoadPlayerSleep;

    Animator m_LoadPlayerSleepAni;

    Player_Controller m_PlayerControl;
    UIDragObject m_UIDragObject;
    CameraFollow m_CameraFollow;

    bool m_Open = false;
    /// <summary>
    /// Side the player sleeps on. Arrival does not clear it, because IE_SleepLeft reads it to pick
    /// the wake animation and the spot to move to, and clears it at its end.
    /// </summary>
    bool m_Left = false;
    bool m_Right = false;
    /// <summary>
    /// Blocks repeated drops on the button while a sequence runs; it is re-armed at the end of
    /// IE_SleepLeft.
    /// </summary>
    bool m_OpenPassiveTrigger = true;

    float m_MinDis = 0.2f;

    void Start()
    {
        Init();

        // Pressing this object wakes the player. StopAllCoroutines cancels any pending
        // IE_EnterPlayerControllerState or IE_SleepEnter, so they cannot re-enable the press
        // collider or hand back control during the wake-up. Disabling the collider keeps a second
        // press from restarting it.
        UIEventListener.Get(gameObject).onPress += delegate (GameObject go, bool down)
        {
            if (down)
            {
                StopAllCoroutines();

                m_OnPressCo.enabled = false;
                
                StartCoroutine(IE_SleepLeft());

                App.MgrAudio.Play("bubble_pop", false, 1f, 1f);
                Destroy(m_Food);
            }
            
        };

        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            // The button fades in only for the foot collider and only while the player is under
            // player control.
            if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
                TweenAlpha.Begin(_Button, 0.2f, 1.0f);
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

        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger)
            {
                // A drop counts only when the controller is enabled and its drag has just ended;
                // switching to SystemControl also blocks clicks during the one-second wait.
                if (!m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
                {
                    m_OpenPassiveTrigger = false;
                    m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                    StartCoroutine(IE_PlayerLoading());
                }
            }
        };

        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {

            // Clicks are ignored while the sequence owns the controller, and accepted only while
            // the player stands or walks.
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
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_OnPressCo = GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        // Lookups happen once, so the Player-tagged object and the main camera's CameraFollow must
        // exist when Start runs.
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_PlayerSp = m_Player.GetComponent<SpriteRenderer>();
        m_UIDragObject = m_Player.GetComponent<UIDragObject>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();

        // Starts with the button hidden and inert, camera following off, and the press collider
        // off until food appears.
        _Button.SetActive(false);
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        m_CameraFollow._IsFollow = false;
        m_OnPressCo.enabled = false;

        // First entry: the player is hidden and parked at _RightPos with m_Left set, matching a
        // player who slept on the left spot. Waking therefore uses the left animation and puts the
        // player at _RightPos.
        if (_First)
        {
            App.MgrAudio.Play("lake_bg_loop", true, 1f, 1f);
            m_PlayerSp.enabled = false;
            m_Player.transform.position = _RightPos.position;
            m_Player.transform.localRotation = _RightPos.localRotation;
            m_Player.transform.localScale = new Vector3(1, 1, 1);
            m_Left = true;

            // The controller is held in SystemControl with state None while the sleeping prefab
            // stands in for the player.
            m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
            m_PlayerControl._State = Player_Controller.State.None;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            // Spawns the sleeping prefab on the left parent and hides _Sleep; the food timing
            // starts only once the prefab exists.
            App.MgrPrefab.Create(_SleepLeftParent, "PlayerSleep Load", delegate (GameObject playerSleep)
            {
                m_LoadPlayerSleep = playerSleep;
                m_LoadPlayerSleep.transform.localScale = new Vector3(1, 1, 1);

                m_LoadPlayerSleepAni = m_LoadPlayerSleep.GetComponent<Animator>();
                m_LoadPlayerSleepAni.Play("Player_SleepIdle");
                _Sleep.SetActive(false);

                StartCoroutine(IE_EnterPlayerControllerState());
            }, PrefabFrom.Auto);

        }
        else
        {
            // Later entries start awake: the button is shown but stays non-clickable until the
            // foot enters _Trigger.
            _Button.SetActive(true);
            _Sleep.SetActive(false);
        }
    }

    /// <summary>
    /// The food bubble is added after 0.8 s and the press collider is enabled 0.4 s later, so the
    /// player cannot be woken before the food shows.
    /// </summary>
    IEnumerator IE_EnterPlayerControllerState()
    {
        yield return new WaitForSeconds(0.8f);
        InitFood(m_LoadPlayerSleep);
        yield return new WaitForSeconds(0.4f);
        m_OnPressCo.enabled = true;
    }

    void FixedUpdate()
    {
        // While walking, the state is forced to Walk on each physics step until the player is
        // within 0.2 units of the chosen spot.
        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;

            if (m_Left)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _LeftPos.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");

                    // On the left spot both the player and the prefab use scale 1; the right
                    // branch below mirrors both with -1.
                    m_Player.transform.position = _LeftPos.position;
                    m_Player.transform.localRotation = _LeftPos.localRotation;
                    m_Player.transform.localScale = new Vector3(1, 1, 1);
                    

                    // Only m_Open is cleared once the prefab is requested; m_Left stays set for
                    // the wake-up.
                    App.MgrPrefab.Create(_SleepLeftParent, "PlayerSleep Load", delegate (GameObject playerSleep)
                    {
                        m_LoadPlayerSleep = playerSleep;
                        m_LoadPlayerSleep.transform.localScale = new Vector3(1, 1, 1);
                        m_LoadPlayerSleepAni = m_LoadPlayerSleep.GetComponent<Animator>();
                        m_LoadPlayerSleepAni.Play("Player_SleepBerforeLeft");

                        StartCoroutine(IE_SleepEnter(true));

                    }, PrefabFrom.Auto);


                    m_Open = false;
                }
            }
            if (m_Right)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _RightPos.position);
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");

                    m_Player.transform.position = _RightPos.position;
                    m_Player.transform.localRotation = _RightPos.localRotation;
                    m_Player.transform.localScale = new Vector3(-1, 1, 1);
                    

                    App.MgrPrefab.Create(_SleepRightParent, "PlayerSleep Load", delegate (GameObject playerSleep)
                    {
                        m_LoadPlayerSleep = playerSleep;
                        // The right-side prefab is mirrored by a negative x scale to match the
                        // player at the right spot.
                        m_LoadPlayerSleep.transform.localScale = new Vector3(-1, 1, 1);
                        m_LoadPlayerSleepAni = m_LoadPlayerSleep.GetComponent<Animator>();
                        m_LoadPlayerSleepAni.Play("Player_SleepBerforeRight");

                        StartCoroutine(IE_SleepEnter(false));

                    }, PrefabFrom.Auto);

                    m_Open = false;
                }
            }
        }
    }

    /// <summary>
    /// Same choice as the walk-in: hide the button, take control, and pick the nearer spot, with
    /// ties going right. The player is then either snapped and the prefab loaded at once, or given
    /// a walk direction with m_Open set.
    /// </summary>
    void OnClickButtonEvent()
    {
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float L_dis = Vector3.Distance(m_Player.transform.position, _LeftPos.position);
        float R_dis = Vector3.Distance(m_Player.transform.position, _RightPos.position);
        if (Mathf.Abs(L_dis) < Mathf.Abs(R_dis))
        {
            m_Left = true;
            if (Mathf.Abs(L_dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _LeftPos.position;
                m_Player.transform.localRotation = _LeftPos.localRotation;
                m_Player.transform.localScale = new Vector3(1, 1, 1);
                App.MgrPrefab.Create(_SleepLeftParent, "PlayerSleep Load", delegate (GameObject playerSleep)
                {
                    m_LoadPlayerSleep = playerSleep;
                    m_LoadPlayerSleep.transform.localScale = new Vector3(1, 1, 1);
                    m_LoadPlayerSleepAni = m_LoadPlayerSleep.GetComponent<Animator>();
                    m_LoadPlayerSleepAni.Play("Player_SleepBerforeLeft");

                    StartCoroutine(IE_SleepEnter(true));

                }, PrefabFrom.Auto);
            }
            else
            {
                // Walk direction from x: a player at x 4 with _LeftPos at x 1 gets _Left set.
                if (m_Player.transform.position.x > _LeftPos.position.x)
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
            if (Mathf.Abs(R_dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _RightPos.position;
                m_Player.transform.localRotation = _RightPos.localRotation;
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
                App.MgrPrefab.Create(_SleepRightParent, "PlayerSleep Load", delegate (GameObject playerSleep)
                {
                    m_LoadPlayerSleep = playerSleep;
                    m_LoadPlayerSleep.transform.localScale = new Vector3(-1, 1, 1);
                    m_LoadPlayerSleepAni = m_LoadPlayerSleep.GetComponent<Animator>();
                    m_LoadPlayerSleepAni.Play("Player_SleepBerforeRight");

                    StartCoroutine(IE_SleepEnter(false));

                }, PrefabFrom.Auto);
            }
            else
            {
                // Same direction rule, measured against _RightPos.
                if (m_Player.transform.position.x > _RightPos.position.x)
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
    /// 0.1 s after the prefab loads, the player is hidden and the camera, no longer following, pans
    /// over 0.8 s to _SleepTr, keeping its z. The food bubble is added 1.8 s later.
    /// </summary>
    IEnumerator IE_SleepEnter(bool left)
    {
        yield return new WaitForSeconds(0.1f);
        m_Player.SetActive(false);
        m_CameraFollow._IsFollow = false;
        Vector3 pos = new Vector3(_SleepTr.position.x, _SleepTr.position.y, m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, pos);
        yield return new WaitForSeconds(0.9f + 0.9f);
        InitFood(m_LoadPlayerSleep);
        yield return new WaitForSeconds(0.2f);
        // After a further 0.2 s, player control returns and the press collider is enabled, so a
        // press can now start IE_SleepLeft.
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_OnPressCo.enabled = true;

    }

    /// <summary>
    /// Wake-up: plays the wake animation for the sleep side and stops the snoring sound. After 1.25
    /// s it pans the camera over 1 s to the opposite spot at z -10.
    /// </summary>
    IEnumerator IE_SleepLeft()
    {
        yield return new WaitForSeconds(0.1f);
        if (m_Left)
        {
            m_LoadPlayerSleepAni.Play("Player_WakeUpLeft");

        }
        if (m_Right)
        {
            m_LoadPlayerSleepAni.Play("Player_WakeUpRight");

        }
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        App.MgrAudio.Stop("snoring_loop");

        yield return new WaitForSeconds(0.8f + 0.45f);
        // The camera heads for the spot where the player will appear: _LeftPos after sleeping on
        // the right, _RightPos after sleeping on the left.
        if (m_Right)
        {
            Vector3 pos = new Vector3(_LeftPos.position.x, _LeftPos.position.y, -10f);
            TweenPosition.Begin(m_CameraFollow.gameObject, 1f, pos);
        }
        if (m_Left)
        {
            Vector3 pos = new Vector3(_RightPos.position.x, _RightPos.position.y, -10f);
            TweenPosition.Begin(m_CameraFollow.gameObject, 1f, pos);
        }

        // After the pan the player is placed on that spot, with scale 1 at _RightPos and -1 at
        // _LeftPos. The player is then shown again and the prefab released.
        yield return new WaitForSeconds(1f);
        if (m_Left)
        {
            m_Player.transform.position = _RightPos.position;
            m_Player.transform.localRotation = _RightPos.localRotation;
            m_Player.transform.localScale = new Vector3(1, 1, 1);
        }
        if (m_Right)
        {
            m_Player.transform.position = _LeftPos.position;
            m_Player.transform.localRotation = _LeftPos.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
        }
        m_Player.SetActive(true);
        m_PlayerSp.enabled = true;
        m_Player.GetComponent<SpriteRenderer>().enabled = true;
        App.MgrPrefab.Unload(m_LoadPlayerSleep, 0f);

        yield return new WaitForSeconds(0.2f);
        // Dragging and the controller are re-enabled only when the scene is free or the unlock
        // check passes; otherwise they are left as they were.
        if ((App.MgrScene as MS_EXP)._IsFree || App.MgrUnlock.CheckUnlock())
        {
            m_UIDragObject._Move = true;
            m_PlayerControl._Disable = false;
        }
        // Clears the sleep side and hands the player back standing, with the button shown and the
        // drop trigger re-armed.
        m_Left = false;
        m_Right = false;
        _Button.SetActive(true);
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");

        // Clears the walk direction so the controller does not move on its own once control
        // returns.
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
    }

    /// <summary>
    /// Delay from a drop on the button to the same path a click takes.
    /// </summary>
    IEnumerator IE_PlayerLoading()
    {
        yield return new WaitForSeconds(1f);

        OnClickButtonEvent();
    }

    /// <summary>
    /// Puts a random food inside the bubble, which is the first child of the given prefab.
    /// Random.Range with ints excludes 3, so the index is 0, 1 or 2 and at least three foods are
    /// needed.
    /// </summary>
    public void InitFood(GameObject go)
    {
        m_BubbleTr = go.transform.GetChild(0);
        int index = Random.Range(0, 3);
        m_Food = Instantiate(_Foods[index]) as GameObject;
        m_Food.transform.parent = m_BubbleTr;
        // The food is centred in the bubble.
        m_Food.transform.localPosition = new Vector3(0f, 0, 0);
    }

}
