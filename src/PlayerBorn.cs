/*
 * Runs a hatching intro and a repeatable "jump with mother" sequence for the player in one scene.
 * Init either loads a birth animation prefab and hands off to IE_Born, or skips straight to an
 * idle mother and a visible player. A trigger zone fades a button in and out as the player's foot
 * enters or leaves. Clicking the button, or dropping the player onto it after a drag, reaches
 * OnClickButtonEvent. That method picks the nearer of two jump points and either jumps at once or
 * walks the player there through FixedUpdate. While SystemControl is set, the sequence owns the
 * player until the jump coroutines return it to _BornPos.
 */
using UnityEngine;
using System.Collections;

public class PlayerBorn : MonoBehaviour {

    public GameObject _ScenePlayerMother, _SceneMotherHead;

    public GameObject _JumpLeftParent;
    public GameObject _JumpRightParent;
    public GameObject _LoadJump;

    public GameObject _BornParent;
    public GameObject _LoadBorn;

    public GameObject _Player;
    public GameObject _Button;
    public GameObject _Egg;

    public Transform _BornPos;
    public Transform _LeftJumpPos;
    public Transform _RightJumpPos;

    public bool _FirstRun;

    private Player_Controller m_PlayerControl;
    private CameraFollow m_CameraFollow;
    private Animator m_LoadBornAni;
    private Animator m_ScenePlayerMotherAni;
    private Animator m_LoadJumpAni;
    private SpriteRenderer m_LoadJumpSp;
    private SpriteRenderer m_PlayerSp;

    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;

    /// <summary>
    /// Set to _BornPos in Init; it is the point the camera pans back toward after a jump.
    /// </summary>
    private Transform m_JumpOutPos;

    /// <summary>
    /// X and Y hold the output of LimitCamera, so LimitCamera must run right before they are read.
    /// </summary>
    private float X;
    private float Y;

    /// <summary>
    /// Distance below which the player counts as arrived at a jump point and is snapped exactly
    /// onto it.
    /// </summary>
    private float m_MinDis = 0.2f;
    private float m_TempTime;
    /// <summary>
    /// Seconds of accumulated idle time before the mother's idle animation plays. It starts at 2
    /// and is then re-rolled by the int overload of Random.Range, which excludes its upper bound,
    /// so it becomes 8 to 14.
    /// </summary>
    private int m_IdleWait = 2;
    /// <summary>
    /// True while FixedUpdate is walking the player toward a jump point; m_IsLeftPos chooses which
    /// point.
    /// </summary>
    private bool m_Open;
    private bool m_MotherIdle;
    private bool m_IsLeftPos = true;
    /// <summary>
    /// One-shot latch so a drag-drop on the button starts only one IE_PlayerLoading. It is cleared
    /// when it fires and set again when a sequence finishes.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;

    void Start() {
        Init();

        // Only a collider tagged Player_Foot toggles the button, so other colliders on the player
        // do not fade it.
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_Button, 0.2f, 1);
                m_ButtonCo.enabled = true;
                m_ButtonScale.enabled = true;
            }
        };

        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_Button, 0.2f, 0);
                m_ButtonCo.enabled = false;
                m_ButtonScale.enabled = false;
            }
        };

        // Stay fires every physics step while the player overlaps the button, and the DragEnd
        // check limits it to a released drag. Switching to SystemControl at once also blocks
        // clicks during the one-second wait.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd) {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine (IE_PlayerLoading ());
            }
        };

        UIEventListener.Get(_Button).onClick += (GameObject go) => {
            // Ignored while a drop's one-second wait or a jump holds the player.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;
            OnClickButtonEvent();
            App.MgrAudio.Play("touch_blinking");
        };
    }

    /// <summary>
    /// Caches components and hides the player sprite before branching. The sprite is then shown
    /// either by IE_Born or by the else branch below.
    /// </summary>
    void Init() {
        m_JumpOutPos = _BornPos;
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_PlayerControl = _Player.GetComponent<Player_Controller>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_ScenePlayerMotherAni = _ScenePlayerMother.GetComponent<Animator>();
        m_PlayerSp = _Player.GetComponent<SpriteRenderer>();

        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;

        m_PlayerSp.enabled = false;

        // On a first run the player is placed at _BornPos with x scale -1. The button is
        // deactivated, and camera follow and player input stay off until IE_Born finishes.
        if (_FirstRun)
        {
            App.MgrAudio.Play("nature_forest_loop", true).volume = 0.3f;
            _Player.transform.position = _BornPos.position;
            _Player.transform.localRotation = _BornPos.transform.localRotation;
            _Player.transform.localScale = new Vector3 (-1, 1, 1);
            _Button.SetActive (false);

            m_CameraFollow._IsFollow = false;
            m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
            m_PlayerControl._State = Player_Controller.State.None;

            // The prefab arrives through a callback, and IE_Born starts only after _LoadBorn
            // exists, because IE_Born later fades and unloads it.
            App.MgrPrefab.Create(_BornParent, "Born Load", (GameObject player) => {
                _LoadBorn = player;
                _LoadBorn.transform.localPosition = new Vector3 (0, 0, 0);

                m_LoadBornAni = _LoadBorn.GetComponent<Animator>();
                m_LoadBornAni.Play("Player_Born");
                _Egg.SetActive(false);

                StartCoroutine(IE_Born());
            }, PrefabFrom.Auto);
        }
        else
        {
            // Without the intro, the mother idles at once, the egg is removed and the dragon shown.
            m_MotherIdle = true;
            _Egg.SetActive(false);
            m_PlayerSp.enabled = true;
        }
    }

    /// <summary>
    /// While m_Open, state is forced to Walk every step, so Player_Controller keeps moving the
    /// player in the _Left/_Right direction chosen by OnClickButtonEvent. On arrival it snaps and
    /// faces the player (x scale 1 on the left, -1 on the right). Clearing m_Open ensures the jump
    /// coroutine starts only once.
    /// </summary>
    void FixedUpdate () {
        if (m_Open) {
            if (m_IsLeftPos) {
                float distance3D = Vector3.Distance (_Player.transform.position, _LeftJumpPos.position);
                m_PlayerControl._State = Player_Controller.State.Walk;

                // Example: with m_MinDis 0.2, a player 0.15 away counts as arrived, while one at
                // 0.25 keeps walking.
                if (Mathf.Abs(distance3D) < m_MinDis) {
                    m_MotherIdle = false;
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play ("Idle");
                    _Player.transform.position = _LeftJumpPos.position;
                    _Player.transform.localScale = new Vector3 (1, 1, 1);

                    StartCoroutine (IE_JumpLeftDelaty ());
                    m_Open = false;
                }
            }
            else {
                float distance3D = Vector3.Distance (_Player.transform.position, _RightJumpPos.position);
                m_PlayerControl._State = Player_Controller.State.Walk;

                if (Mathf.Abs(distance3D) < m_MinDis) {
                    m_MotherIdle = false;
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play ("Idle");
                    _Player.transform.position = _RightJumpPos.position;
                    _Player.transform.localScale = new Vector3 (-1, 1, 1);

                    StartCoroutine (IE_JumpRightDelaty ());
                    m_Open = false;
                }
            }
        }

        // The timer advances only while the mother may idle and her head's renderer is visible to
        // some camera. Inside FixedUpdate, Time.deltaTime returns the fixed step.
        if(m_MotherIdle && _SceneMotherHead.renderer.isVisible){
            // Example: with m_IdleWait 2 and 0.02 s steps, the animation plays on the step after
            // m_TempTime passes 2. The timer then resets to 0 and the next wait becomes 8 to 14 s.
            if (m_TempTime > m_IdleWait) {
                m_TempTime = 0;
                m_IdleWait = Random.Range(8, 15);
                m_ScenePlayerMotherAni.Play ("Player_MotherIdle");
            }
            else {
                m_TempTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Hides and disables the button, then takes control from the player. If the player is already
    /// within m_MinDis of the nearer point, it snaps and starts the jump directly. Otherwise it
    /// sets a walking direction and leaves the approach to FixedUpdate.
    /// </summary>
    public void OnClickButtonEvent() {
        TweenAlpha.Begin(_Button, 0.2f, 0);
        m_ButtonScale.enabled = false;
        m_ButtonCo.enabled = false;

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float distance3D = Vector3.Distance (_Player.transform.position, _LeftJumpPos.position);
        float distance3D2 = Vector3.Distance (_Player.transform.position, _RightJumpPos.position);
        // The strict comparison sends equal distances to the right jump point.
        if (Mathf.Abs(distance3D) < Mathf.Abs(distance3D2)) {
            if (Mathf.Abs(distance3D) < m_MinDis) {
                m_MotherIdle = false;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play ("Idle");
                _Player.transform.position = _LeftJumpPos.position;
                _Player.transform.localScale = new Vector3 (1, 1, 1);

                StartCoroutine(IE_JumpLeftDelaty());
            }
            else {
                // A player right of the target walks left, otherwise right. _Left and _Right are
                // always set as a pair so that only one is true.
                if (_Player.transform.position.x > _LeftJumpPos.position.x) {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }

                m_IsLeftPos = true;
                m_Open = true;
            }
        }
        else {
            if (Mathf.Abs(distance3D2) < m_MinDis) {
                m_MotherIdle = false;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play ("Idle");
                _Player.transform.position = _RightJumpPos.position;
                _Player.transform.localScale = new Vector3 (-1, 1, 1);

                StartCoroutine(IE_JumpRightDelaty());
            }
            else {
                if (_Player.transform.position.x > _RightJumpPos.position.x) {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }

                m_IsLeftPos = false;
                m_Open = true;
            }
        }
    }

    /// <summary>
    /// Waits 0.4 s on the Idle pose before loading the jump prefab. The loaded copy is mirrored
    /// with x scale -1, and the real player is hidden and camera follow stopped while the copy
    /// animates.
    /// </summary>
    IEnumerator IE_JumpLeftDelaty() {
        yield return new WaitForSeconds (0.4f);
        App.MgrPrefab.Create(_JumpLeftParent, "WithMotherPlay Load", (GameObject jump) => {
            _LoadJump = jump;
            _LoadJump.transform.localPosition = new Vector3 (0, 0, 0);
            _LoadJump.transform.localScale = new Vector3 (-1, 1, 1);
            m_LoadJumpAni = _LoadJump.GetComponent<Animator>();
            m_LoadJumpSp = _LoadJump.GetComponent<SpriteRenderer>();

            m_LoadJumpAni.Play("PlayerJump_Left");

            _Player.SetActive (false);
            m_CameraFollow._IsFollow = false;

            StartCoroutine(IE_Left());
        }, PrefabFrom.Auto);
    }

    /// <summary>
    /// Timeline after the prefab loads: 0.8 s to the mother animation, 2.3 s to the layer change
    /// and camera pan, 0.7 s to the player reappearing, and 0.2 s to cleanup. That totals 4.0 s.
    /// </summary>
    IEnumerator IE_Left() {
        yield return new WaitForSeconds (0.8f);
        m_ScenePlayerMotherAni.Play ("Player_Mother");
        // Sorting order 20 and later 50 re-layer the jump sprite against other sprites partway
        // through the animation.
        m_LoadJumpSp.sortingOrder = 20;

        yield return new WaitForSeconds (2.3f);
        m_LoadJumpSp.sortingOrder = 50;

        LimitCamera(m_JumpOutPos);
        // The camera pans over 0.8 s to the clamped m_JumpOutPos while follow is still off, so the
        // pan is not overridden.
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, new Vector3 (X, Y,  m_CameraFollow.transform.position.z));

       yield return new WaitForSeconds (0.7f);
        _Player.transform.position = _BornPos.position;
        _Player.transform.localScale = new Vector3 (-1, 1, 1);
        _Player.SetActive (true);

        yield return new WaitForSeconds (0.2f);
        // Because of the 0.2 s gap after reactivating the player, the real player is already
        // showing when the loaded copy is removed.
        App.MgrPrefab.Unload(_LoadJump, 0);
        m_CameraFollow._IsFollow = true;
        // Restores everything that OnClickButtonEvent and the drag trigger changed, so the button
        // can run the sequence again.
        m_OpenPassiveTrigger = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play ("Idle");
        m_PlayerControl._Right = false;
        m_PlayerControl._Left = false;
        m_MotherIdle = true;
    }

    /// <summary>
    /// Right-hand counterpart of IE_JumpLeftDelaty. It loads the same prefab name under
    /// _JumpRightParent with x scale 1 and plays PlayerJump_Right.
    /// </summary>
    IEnumerator IE_JumpRightDelaty() {
        yield return new WaitForSeconds (0.4f);
        App.MgrPrefab.Create(_JumpRightParent, "WithMotherPlay Load", (GameObject jump) => {
            _LoadJump = jump;
            _LoadJump.transform.localPosition = new Vector3 (0, 0, 0);
            _LoadJump.transform.localScale = new Vector3 (1, 1, 1);
            m_LoadJumpAni = _LoadJump.GetComponent<Animator>();
            m_LoadJumpSp = _LoadJump.GetComponent<SpriteRenderer>();

            m_LoadJumpAni.Play("PlayerJump_Right");

            _Player.SetActive (false);
            m_CameraFollow._IsFollow = false;

            StartCoroutine(IE_Right());
        }, PrefabFrom.Auto);
    }

    /// <summary>
    /// Same 4.0 s timeline as IE_Left, working on the shared _LoadJump and m_LoadJumpSp fields.
    /// </summary>
    IEnumerator IE_Right() {
        yield return new WaitForSeconds (0.8f);
        m_ScenePlayerMotherAni.Play ("Player_Mother");
        m_LoadJumpSp.sortingOrder = 20;

        yield return new WaitForSeconds (2.3f);
        m_LoadJumpSp.sortingOrder = 50;

        LimitCamera(m_JumpOutPos);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, new Vector3 (X, Y,  m_CameraFollow.transform.position.z));

        yield return new WaitForSeconds (0.7f);
        _Player.transform.position = _BornPos.position;
        _Player.transform.localScale = new Vector3 (-1, 1, 1);
        _Player.SetActive (true);

        yield return new WaitForSeconds (0.2f);
        App.MgrPrefab.Unload(_LoadJump, 0);
        m_CameraFollow._IsFollow = true;
        m_OpenPassiveTrigger = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play ("Idle");
        m_PlayerControl._Right = false;
        m_PlayerControl._Left = false;
        m_MotherIdle = true;
    }

    /// <summary>
    /// 0.7 s after the born prefab loads, the mother animates. 2.8 s later the prefab fades out
    /// over 0.2 s while the camera pans to the clamped player position over the same 0.2 s and the
    /// real sprite appears.
    /// </summary>
    IEnumerator IE_Born() {
        yield return new WaitForSeconds (0.7f);
        m_ScenePlayerMotherAni.Play ("Player_Mother");

        yield return new WaitForSeconds (2.8f);
        TweenAlpha.Begin(_LoadBorn, 0.2f, 0);
        LimitCamera(_Player.transform);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.2f, new Vector3 (X, Y,  m_CameraFollow.transform.position.z));
        m_PlayerSp.enabled = true;

        yield return new WaitForSeconds (0.2f);
        m_CameraFollow._IsFollow = true;
        m_OpenPassiveTrigger = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play ("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        App.MgrPrefab.Unload(_LoadBorn, 0);
        m_MotherIdle = true;

        // The button was deactivated in Init for the first run; here it is activated along with
        // its collider and scale tween.
        _Button.SetActive (true);
        m_ButtonCo.enabled = true;
        m_ButtonScale.enabled = true;
    }

   /// <summary>
   /// Adds a one-second delay between a drop on the button and the same handling as a click. This
   /// path plays no click sound.
   /// </summary>
   IEnumerator IE_PlayerLoading() {
        yield return new WaitForSeconds(1);
        OnClickButtonEvent();
    }

    /// <summary>
    /// Clamps the target's x and y into the camera's bounds and writes them to X and Y instead of
    /// returning them. Example: with x bounds -5 to 20, a target at x 25 gives X = 20, and one at x
    /// 3 gives X = 3.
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
}
