/*
 * Runs a two-sided jump over a stake for the tagged Player. Each side has a foot trigger that
 * reveals its button, and a tap or a drag-release on that button starts the sequence. m_LeftJump
 * records the chosen side and is read by FixedUpdate, IE_Jump and IE_UnloadAni: a left start walks
 * the player to _JumpLeftPos and lands it at _JumpRightPos, and a right start does the reverse.
 * After the walk and snap, IE_Jump spawns the "JumpStake Load" prefab, hides the player and plays
 * both animators while the camera pans to the landing point. IE_UnloadAni then restores the
 * player, control and camera following, and frees the prefab.
 */
using UnityEngine;
using System.Collections;

public class JumpStake : MonoBehaviour
{
    public GameObject _TriggerLeft;
    public GameObject _TriggerRight;
    public GameObject _ButtonLeft;
    public GameObject _ButtonRight;
    public GameObject _JumpLeftPos;
    public GameObject _JumpRightPos;
    public GameObject _JumpStakeLoad;

    GameObject m_Player;
    Player_Controller m_PlayerControl;
    CameraFollow m_CameraFollow;

    Animator m_SceneJumpStakeAni;
    Animator m_LoadJumpStakeAni;

    Collider2D m_ButtonLeftCo;
    Collider2D m_ButtonRightCo;

    /// <summary>
    /// Set while the player still has to walk to the chosen start point; FixedUpdate clears it on
    /// arrival.
    /// </summary>
    bool m_Open = false;
    /// <summary>
    /// The side picked by the last button: true starts at _JumpLeftPos and lands at _JumpRightPos,
    /// and false does the opposite.
    /// </summary>
    bool m_LeftJump = true;
    /// <summary>
    /// Both buttons share this flag, so a drag-release on either side blocks the passive path on
    /// both until IE_UnloadAni resets it.
    /// </summary>
    bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// Arrival radius in world units for snapping onto a jump position.
    /// </summary>
    float m_MinDis = 0.2f;

    void Start() {
        Init();

        // Each side's foot trigger shows and enables only its own button; the right side repeats
        // this below with its own objects.
        Collider2DEvent.Get(_TriggerLeft).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_ButtonLeft, 0.2f, 1.0f);
                m_ButtonLeftCo.enabled = true;
            }

        };

        Collider2DEvent.Get(_TriggerLeft).Event_TriggerExit2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_ButtonLeft, 0.2f, 0.0f);
                m_ButtonLeftCo.enabled = false;
            }
        };
        

        // Fires on every physics step of the overlap; after a drag-release it takes control at
        // once and, 1 s later, runs the left tap path.
        Collider2DEvent.Get(_ButtonLeft).Event_TriggerStay2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd) {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading(true));
            }

        };

        // Ignored while the script already controls the player, so a jump in progress cannot be
        // restarted from either button.
        UIEventListener.Get(_ButtonLeft).onClick += delegate(GameObject go) {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;

            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk) {
                OnClickButtonLeftEvent();
                App.MgrAudio.Play("touch_blinking");
            }
        };

        Collider2DEvent.Get(_TriggerRight).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_ButtonRight, 0.2f, 1.0f);
                m_ButtonRightCo.enabled = true;
            }

        };

        Collider2DEvent.Get(_TriggerRight).Event_TriggerExit2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_ButtonRight, 0.2f, 0.0f);
                m_ButtonRightCo.enabled = false;
            }

        };

        // Same as the left drag path, but passes false so the right handler runs.
        Collider2DEvent.Get(_ButtonRight).Event_TriggerStay2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd) {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading(false));
            }
        };

        UIEventListener.Get(_ButtonRight).onClick += delegate(GameObject go) {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;

            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk) {
                OnClickButtonRightEvent();
                App.MgrAudio.Play("touch_blinking");
            }
        };
    }

    /// <summary>
    /// Caches the player, the camera follower, both button colliders and this object's animator,
    /// which plays the scene half of the jump.
    /// </summary>
    void Init() {
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();

        m_ButtonLeftCo = _ButtonLeft.GetComponent<Collider2D>();
        m_ButtonRightCo = _ButtonRight.GetComponent<Collider2D>();

        m_SceneJumpStakeAni = transform.GetComponent<Animator>();
    }

    /// <summary>
    /// Keeps the player walking toward the start point for the side in m_LeftJump, and snaps it
    /// there once it is within m_MinDis.
    /// </summary>
    void FixedUpdate() {

        if (m_Open) {
            m_PlayerControl._State = Player_Controller.State.Walk;

            if (m_LeftJump) {
                float dis = Vector3.Distance(m_Player.transform.position, _JumpLeftPos.transform.position);

                if (Mathf.Abs(dis) < m_MinDis) {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");

                    m_Player.transform.position = _JumpLeftPos.transform.position;
                    m_Player.transform.localRotation = _JumpLeftPos.transform.localRotation;
                    // A left start keeps unmirrored scale; the right start uses -1 so the player
                    // faces the other way.
                    m_Player.transform.localScale = new Vector3(1, 1, 1);

                    m_Player.rigidbody2D.isKinematic = true;


                    // Starts the jump once, and m_Open is then cleared so later physics steps do
                    // not start it again.
                    StartCoroutine(IE_Jump());

                    m_Open = false;
                }
            }
            else {
                float dis = Vector3.Distance(m_Player.transform.position, _JumpRightPos.transform.position);

                if (Mathf.Abs(dis) < m_MinDis) {
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");

                    m_Player.transform.position = _JumpRightPos.transform.position;
                    m_Player.transform.localRotation = _JumpRightPos.transform.localRotation;
                    m_Player.transform.localScale = new Vector3(-1, 1, 1);

                    m_Player.rigidbody2D.isKinematic = true;

                    StartCoroutine(IE_Jump());

                    m_Open = false;
                }
            }
        }
    }

    /// <summary>
    /// m_LeftJump is set first, because FixedUpdate and both coroutines read it to pick targets and
    /// animations.
    /// </summary>
    void OnClickButtonLeftEvent() {
        m_LeftJump = true;

        TweenAlpha.Begin(_ButtonLeft, 0.2f, 0.0f);
        m_ButtonLeftCo.enabled = false;
        
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float dis = Vector3.Distance(m_Player.transform.position, _JumpLeftPos.transform.position);
        if (Mathf.Abs(dis) < m_MinDis) {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _JumpLeftPos.transform.position;
            m_Player.transform.localRotation = _JumpLeftPos.transform.localRotation;
            m_Player.transform.localScale = new Vector3(1, 1, 1);

            m_Player.rigidbody2D.isKinematic = true;
           
            StartCoroutine(IE_Jump());
        }
        else {
            // Chooses the walk direction. For example, with the player at x 2 and _JumpLeftPos at
            // x 4, 2 > 4 is false, so _Right is set and the player walks right.
            if (m_Player.transform.position.x > _JumpLeftPos.transform.position.x) {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else {
                m_PlayerControl._Left = false;
                m_PlayerControl._Right = true;
            }

            m_Open = true;
        }
    }

    void OnClickButtonRightEvent() {
        m_LeftJump = false;

        TweenAlpha.Begin(_ButtonRight, 0.2f, 0.0f);
        m_ButtonRightCo.enabled = false;

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float dis = Vector3.Distance(m_Player.transform.position, _JumpRightPos.transform.position);
        if (Mathf.Abs(dis) < m_MinDis) {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _JumpRightPos.transform.position;
            m_Player.transform.localRotation = _JumpRightPos.transform.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);

            m_Player.rigidbody2D.isKinematic = true;

            StartCoroutine(IE_Jump());
        }
        else {
            if (m_Player.transform.position.x > _JumpRightPos.transform.position.x) {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else {
                m_PlayerControl._Left = false;
                m_PlayerControl._Right = true;
            }

            m_Open = true;
        }
    }

    /// <summary>
    /// Waits 0.5 s and then spawns the load prefab; inside the callback the player is hidden and
    /// the scene and load animators play the clip for the chosen side.
    /// </summary>
    IEnumerator IE_Jump() {
        yield return new WaitForSeconds(0.5f);
        
        App.MgrPrefab.Create(gameObject, "JumpStake Load", (GameObject go) => {
            _JumpStakeLoad = go;
            m_LoadJumpStakeAni = _JumpStakeLoad.GetComponent<Animator>();

            m_CameraFollow._IsFollow = false;

            m_Player.SetActive(false);

            if (m_LeftJump) {
                // Both animators start together at half speed, so the scene and load clips stay in
                // step.
                m_SceneJumpStakeAni.speed = 0.5f;
                m_SceneJumpStakeAni.Play("JumpStake_Left");
                m_LoadJumpStakeAni.speed = 0.5f;
                m_LoadJumpStakeAni.Play("JumpStake_Left");

                Vector3 pos = new Vector3(_JumpRightPos.transform.position.x, _JumpRightPos.transform.position.y, m_CameraFollow.transform.position.z);
                // The pan lasts 4.2 s, the same as IE_UnloadAni's wait, so the camera reaches the
                // landing point as the player reappears there.
                TweenPosition.Begin(m_CameraFollow.gameObject, 4.2f, pos);
            }
            else {
                m_SceneJumpStakeAni.speed = 0.5f;
                m_SceneJumpStakeAni.Play("JumpStake_Right");
                m_LoadJumpStakeAni.speed = 0.5f;
                m_LoadJumpStakeAni.Play("JumpStake_Right");

                Vector3 pos = new Vector3(_JumpLeftPos.transform.position.x, _JumpLeftPos.transform.position.y, m_CameraFollow.transform.position.z);
                TweenPosition.Begin(m_CameraFollow.gameObject, 4.2f, pos);
            }

            StartCoroutine(IE_UnloadAni());
        });       
    }

    /// <summary>
    /// After 4.2 s, puts the player at the position opposite its start: a left jump lands at
    /// _JumpRightPos, and a right jump at _JumpLeftPos.
    /// </summary>
    IEnumerator IE_UnloadAni() {
        yield return new WaitForSeconds(4.2f);

        if (m_LeftJump) {
            m_Player.transform.position = _JumpRightPos.transform.position;
            m_Player.transform.localRotation = _JumpRightPos.transform.localRotation;
            m_Player.transform.localScale = new Vector3(1, 1, 1);
        }
        else {
            m_Player.transform.position = _JumpLeftPos.transform.position;
            m_Player.transform.localRotation = _JumpLeftPos.transform.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
        }

        m_Player.SetActive(true);

        // A 0.2 s pause after reactivation, before physics and player control return.
        yield return new WaitForSeconds(0.2f);

        m_Player.rigidbody2D.isKinematic = false;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;
        m_CameraFollow._IsFollow = true;
        m_OpenPassiveTrigger = true;

        // Frees the prefab that IE_Jump's callback stored in _JumpStakeLoad.
        App.MgrPrefab.Unload(_JumpStakeLoad, 0f);
    }

    /// <summary>
    /// Delay for the drag-release path; left picks which button handler runs.
    /// </summary>
    IEnumerator IE_PlayerLoading(bool left) {
        yield return new WaitForSeconds(1.0f);

        if (left) {
            OnClickButtonLeftEvent();
        }
        else {
            OnClickButtonRightEvent();
        }
                
    }
}
