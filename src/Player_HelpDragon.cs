/*
 * Scripts a help-the-dragon task: the player bows to a dragon, then pushes a stone, and the scene
 * resets once both leave view. OnClickButtonEvent walks the player to _LeftTra, with FixedUpdate
 * finishing the approach. IE_PlayerBow and IE_Bow swap the player and scene dragon for loaded
 * animation copies, then set m_PlayerPushOpen so the player walks to _PushStartTra. IE_PlayerPush
 * and IE_Push play the push, swap _Stone[0] for _Stone[1] and place the player at _PushEndTra.
 * IE_DragonStand then returns control and subscribes the visibility handlers that call Rest. An
 * active _Stone[1] marks the task done and keeps the button hidden.
 */
using UnityEngine;
using System.Collections;

public class Player_HelpDragon : MonoBehaviour {

    /// <summary>
    /// Indexed 0 and 1: [0] is the stone before the push and [1] after it, so at least two entries
    /// are required.
    /// </summary>
    public GameObject[] _Stone;
    public GameObject _Button;

    public GameObject _SceneDragon;
    public GameObject _LoadDragon;

    public GameObject _PlayerBow;
    public GameObject _PlayerPush;
    public GameObject _LoadPlayerBow;
    public GameObject _LoadPlayerPush;

    public Transform _LeftTra;
    public Transform _PushStartTra;
    public Transform _PushEndTra;

    private Animator m_LoadPlayerBowAni;
    private Animator m_LoadPlayerPushAni;
    private Animator m_SceneDragonAni;
    private Animator m_LoadDragonAni;

    private Collider2D m_ButtonCo;
    private CameraFollow m_CameraFollow;

    private GameObject m_Player;
    private Player_Controller m_PlayerControl;

    private float m_MinDis = 0.2f;
    private bool m_PlayerBowOpen;
    private bool m_PlayerPushOpen;

    /// <summary>
    /// Each is true while the dragon or the pushed stone is out of view. Rest runs when a handler
    /// finds both true.
    /// </summary>
    private bool m_StegosaurusRest;
    private bool m_StoneRest;

    private float X;
    private float Y;

    /// <summary>
    /// One-shot latch so a drag-drop starts only one IE_PlayerLoading; IE_DragonStand sets it
    /// again.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;

    void Start() {
        Init();

        // Requiring PlayerControl keeps the button from fading during the scripted walks and push,
        // and the _Stone[1] check keeps it hidden once the task is done.
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot" && !_Stone[1].activeSelf && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl) {
                TweenAlpha.Begin(_Button, 0.2f, 1);
                m_ButtonCo.enabled = true;
            }
        };

        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot" && !_Stone[1].activeSelf && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl) {
                TweenAlpha.Begin(_Button, 0.2f, 0);
                m_ButtonCo.enabled = false;
            }
        };

        // Fires each physics step while the player overlaps the button; DragEnd limits it to a
        // released drag.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd) {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine (IE_PlayerLoading ());
            }
        };

        UIEventListener.Get(_Button).onClick += (GameObject go) => {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) {
                return;
            }

            // Clicks act only while the player stands or walks, so other states such as dragging
            // are ignored.
            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk) {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking");
            }
        };
    }

    /// <summary>
    /// Hiding _Stone[1] starts the task unfinished, which lets the trigger zone show the button.
    /// </summary>
    void Init() {
        m_SceneDragonAni = _SceneDragon.GetComponent<Animator>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Controller>();

        m_ButtonCo.enabled = false;
        _Stone [1].SetActive (false);
    }

    /// <summary>
    /// The bow approach forces Walk every step and snaps the player to _LeftTra on arrival.
    /// </summary>
    void FixedUpdate () {
        if (m_PlayerBowOpen) {
            m_PlayerControl._State = Player_Controller.State.Walk;
            float distance3D = Vector3.Distance (m_Player.transform.position, _LeftTra.position);

            if (Mathf.Abs(distance3D) < m_MinDis) {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play ("Idle");
                m_Player.transform.position = _LeftTra.position;
                m_Player.transform.localRotation = _LeftTra.localRotation;
                m_Player.transform.localScale = new Vector3 (1, 1, 1);
                StartCoroutine (IE_PlayerBow ());
                m_PlayerBowOpen = false;
            }
        }

        // The push approach does not set Walk or a direction itself. It relies on IE_Bow having
        // set _Right and Walk, and only watches for arrival, stopping camera follow before the
        // push.
        if (m_PlayerPushOpen) {
            float distance3D = Vector3.Distance (m_Player.transform.position, _PushStartTra.position);

            if (Mathf.Abs(distance3D) < m_MinDis) {
                m_CameraFollow._IsFollow = false;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play ("Idle");
                m_Player.transform.position = _PushStartTra.position;
                m_Player.transform.localRotation = _PushStartTra.localRotation;
                m_Player.transform.localScale = new Vector3 (1, 1, 1);
                StartCoroutine (IE_PlayerPush ());
                m_PlayerPushOpen = false;
            }
        }
    }

    /// <summary>
    /// The bow point is the only target. If the player is already within m_MinDis, it snaps there
    /// and starts the bow; otherwise it walks the player toward it.
    /// </summary>
    void OnClickButtonEvent() {
        TweenAlpha.Begin(_Button, 0.2f, 0);
        m_ButtonCo.enabled = false;

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float distance3D = Vector3.Distance (m_Player.transform.position, _LeftTra.position);

        if (Mathf.Abs(distance3D) < m_MinDis) {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play ("Idle");
            m_Player.transform.position = _LeftTra.position;
            m_Player.transform.localRotation = _LeftTra.localRotation;
            m_Player.transform.localScale = new Vector3 (1, 1, 1);
            // _PlayerBow is the parent the bow prefab is loaded under in IE_PlayerBow.
            _PlayerBow.SetActive (true);

            StartCoroutine(IE_PlayerBow());
        }
        else {
            if (m_Player.transform.position.x > _LeftTra.position.x) {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else {
                m_PlayerControl._Left = false;
                m_PlayerControl._Right = true;
            }

            m_PlayerBowOpen = true;
        }
    }

    /// <summary>
    /// After 0.5 s, loads the bow copy. Inside that callback it loads a dragon copy under this
    /// object at the scene dragon's local position. The nested loads ensure IE_Bow starts only once
    /// both copies exist and the scene dragon is hidden.
    /// </summary>
    IEnumerator IE_PlayerBow() {
        yield return new WaitForSeconds (0.5f);
        App.MgrPrefab.Create(_PlayerBow, "PlayerBow Load", (GameObject go) => {
            _LoadPlayerBow = go;
            _LoadPlayerBow.transform.localPosition = new Vector3 (0, 0, 0);
            m_LoadPlayerBowAni = _LoadPlayerBow.GetComponent<Animator>();

            m_LoadPlayerBowAni.Play("Player_Bow");

            m_Player.SetActive (false);
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            App.MgrPrefab.Create(gameObject, "Dragon Load", (GameObject dragon) => {
                _LoadDragon = dragon;
                _LoadDragon.transform.localPosition = _SceneDragon.transform.localPosition;
                m_LoadDragonAni = _LoadDragon.GetComponent<Animator>();

                m_LoadDragonAni.Play("Stegosaurus");

                m_SceneDragonAni.enabled = false;
                _SceneDragon.SetActive (false);

                StartCoroutine(IE_Bow());
            }, PrefabFrom.Auto);
        }, PrefabFrom.Auto);
    }

    /// <summary>
    /// After 1.4 s, restores the real player and scene dragon. 0.1 s later it removes the bow copy
    /// and starts the walk to the push point, with control still held by the system.
    /// </summary>
    IEnumerator IE_Bow() {
        yield return new WaitForSeconds (1.4f);
        m_Player.SetActive (true);
        _SceneDragon.SetActive (true);
        m_SceneDragonAni.enabled = true;
        App.MgrPrefab.Unload(_LoadDragon, 0);

        yield return new WaitForSeconds (0.1f);
        App.MgrPrefab.Unload(_LoadPlayerBow, 0);

        m_PlayerControl._Right = true;
        m_PlayerControl._State = Player_Controller.State.Walk;
        m_PlayerPushOpen = true;
    }

    /// <summary>
    /// After 0.1 s, loads the push copy, hides the real player and clears its direction so it does
    /// not drift.
    /// </summary>
    IEnumerator IE_PlayerPush() {
        yield return new WaitForSeconds (0.1f);
        App.MgrPrefab.Create(_PlayerPush, "PlayerPush Load", (GameObject go) => {
            _LoadPlayerPush = go;
            _LoadPlayerPush.transform.localPosition = new Vector3 (0, 0, 0);
            m_LoadPlayerPushAni = _LoadPlayerPush.GetComponent<Animator>();

            m_LoadPlayerPushAni.Play("Player_Push");

            m_Player.SetActive (false);
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            StartCoroutine (IE_Push());
        }, PrefabFrom.Auto);
    }

    /// <summary>
    /// Timeline: 0.4 s until the original stone disappears, 2.3 s until the pushed stone appears,
    /// 0.2 s until the player shows at _PushEndTra, and 0.2 s until the push copy is swapped for a
    /// standing dragon.
    /// </summary>
    IEnumerator IE_Push() {
        yield return new WaitForSeconds(0.4f);
        _Stone [0].SetActive (false);

        yield return new WaitForSeconds(2.3f);
        // From here on, the trigger zone no longer shows the button.
        _Stone [1].SetActive (true);

        yield return new WaitForSeconds (0.2f);
        m_Player.transform.position = _PushEndTra.position;
        m_Player.transform.localRotation = _PushEndTra.localRotation;
        m_Player.transform.localScale = new Vector3 (1, 1, 1);
        m_Player.SetActive (true);

        yield return new WaitForSeconds (0.2f);
        App.MgrPrefab.Unload(_LoadPlayerPush, 0);
        App.MgrPrefab.Create(gameObject, "Dragon Load", (GameObject dragon) => {
            _LoadDragon = dragon;
            _LoadDragon.transform.localPosition = _SceneDragon.transform.localPosition;
            m_LoadDragonAni = _LoadDragon.GetComponent<Animator>();

            m_LoadDragonAni.Play("Stegosaurus_Stand");

            m_SceneDragonAni.enabled = false;
            _SceneDragon.SetActive (false);

            LimitCamera(m_Player.transform);
            // The camera pans over 0.5 s to the clamped player position while follow is still off.
            TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, new Vector3 (X, Y,  m_CameraFollow.transform.position.z));

            StartCoroutine(IE_DragonStand());
        }, PrefabFrom.Auto);
    }

    /// <summary>
    /// After 0.8 s, control and camera follow return to the player. 2 s later the scene dragon
    /// reappears in its idle animation and the loaded copy is removed.
    /// </summary>
    IEnumerator IE_DragonStand() {
        yield return new WaitForSeconds (0.8f);
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        m_PlayerControl._PlayerAnimator.Play ("Idle");

        yield return new WaitForSeconds (2f);
        _SceneDragon.SetActive (true);
        m_SceneDragonAni.enabled = true;
        m_SceneDragonAni.Play ("Stegosaurus_Idle");
        App.MgrPrefab.Unload(_LoadDragon, 0);

        // These handlers are added on every completed push, so repeated runs stack extra
        // subscriptions. Whichever of the two leaves view last resets the task.
        VisibleEvent.Get(_SceneDragon).Event_BecameInvisible += () => {
            m_StegosaurusRest = true;
            if (m_StoneRest && m_StegosaurusRest) {
                Rest();
            }
        };

        VisibleEvent.Get(_SceneDragon).Event_BecameVisible += () => {
            m_StegosaurusRest = false;
        };
        
        VisibleEvent.Get(_Stone [1]).Event_BecameInvisible += () => {
            m_StoneRest = true;
            if (m_StoneRest && m_StegosaurusRest) {
                Rest();
            }
        };
        
        VisibleEvent.Get(_Stone [1]).Event_BecameVisible += () => {
            m_StoneRest = false;
        };
    }

    IEnumerator IE_PlayerLoading() {
        yield return new WaitForSeconds(1);
        OnClickButtonEvent();
    }

    /// <summary>
    /// Clamps the target into the camera bounds, writing into X and Y. Example: with y bounds -2 to
    /// 6, a target at y -3 gives Y = -2.
    /// </summary>
    void LimitCamera(Transform target)
    {
        if (target.position.x < m_CameraFollow._MinXAndY.x)
        {
            X = m_CameraFollow._MinXAndY.x;
        }
        else if (target.position.x > m_CameraFollow._MaxXAndY.x)
        {
            X = m_CameraFollow._MaxXAndY.x;
        }
        else
        {
            X = target.position.x;
        }

        if (target.position.y < m_CameraFollow._MinXAndY.y)
        {
            Y = m_CameraFollow._MinXAndY.y;
        }else if (target.position.y > m_CameraFollow._MaxXAndY.y)
        {
            Y = m_CameraFollow._MaxXAndY.y;
        }
        else
        {
            Y = target.position.y;
        }
    }

    /// <summary>
    /// Puts the unpushed stone back and hides the pushed one. This re-enables the button through
    /// the trigger zone's _Stone[1] check, and the dragon plays its tears animation.
    /// </summary>
    void Rest() {
        m_SceneDragonAni.Play ("Stegosaurus_Tears");
        _Stone[0].SetActive(true);
        _Stone[1].SetActive (false);
    }
}
