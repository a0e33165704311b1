/*
 * Runs a scripted tree-bump sequence for the tagged Player. Foot contact with _StartPos reveals
 * _Button, and a tap, or the player's body resting on the button after a drag, hands control to
 * the script. The script walks the player to _StartPos and snaps it there, then spawns the
 * "PlayerBumpTree Load" prefab and hides the real player and tree while both animators play.
 * Finally it restores everything at _EndPos. m_Open links OnClickButtonEvent to FixedUpdate for
 * the walk, and m_OpenPassiveTrigger keeps the drag path from restarting until IE_UnloadAni ends,
 * which also frees the prefab IE_Delaty created.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class BumpTree: MonoBehaviour
{
    public GameObject _StartPos;
    public GameObject _EndPos;
    public GameObject _PlayerBumpLoad;
    public GameObject _Button;
    public GameObject _AppleTrue;
    public GameObject _AppleFlase;
    public SpriteRenderer _Tree;

    GameObject m_Player;
    Player_Controller m_PlayerControl;
    CameraFollow m_CameraFollow;
    Collider2D m_ButtonCo;
    Animator m_ScenePlayerBumpTreeAni;
    Animator m_LoadPlayerBumpTreeAni;

    /// <summary>
    /// Set while the player still has to walk to _StartPos; FixedUpdate polls it and clears it on
    /// arrival.
    /// </summary>
    bool m_Open = false;
    /// <summary>
    /// Lets a continuing trigger stay start IE_PlayerLoading only once; IE_UnloadAni sets it back
    /// to true.
    /// </summary>
    bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// Arrival radius in world units: within 0.2 of _StartPos the player is snapped into place
    /// instead of walked.
    /// </summary>
    float m_MinDis = 0.2f;

    void Start() {
        Init();

        // Only the feet tag counts, so the button fades in and becomes clickable when the player
        // stands at the start point.
        Collider2DEvent.Get(_StartPos).Event_TriggerEnter2D += (GameObject go, Collider2D other)=> {
            if (other.tag == "Player_Foot") {
                TweenAlpha.Begin(_Button, 0.2f, 1.0f);
                m_ButtonCo.enabled = true;
            }
            
        };
        
        Collider2DEvent.Get(_StartPos).Event_TriggerExit2D += (GameObject go, Collider2D other)=> {
            if (other.tag == "Player_Foot") {
                 TweenAlpha.Begin(_Button, 0.2f, 0.0f);
                 m_ButtonCo.enabled = false;
            }
        };
      
        // Fires on every physics step of the overlap; only a player just dropped after a drag
        // (DragEnd) takes this path, which seizes control at once and runs the tap path after 1 s.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd) {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading());
            }
            
        };

        // Taps are ignored while the script already controls the player, so a running sequence
        // cannot restart; only a stopped or walking player can begin it.
        UIEventListener.Get(_Button).onClick += delegate(GameObject go) {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) return;

            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk) {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking");
            }
        };
    }

    void Init() {
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ScenePlayerBumpTreeAni = transform.GetComponent<Animator>();

        // The collider starts disabled, so the invisible button cannot be tapped before the feet
        // reach _StartPos.
        m_ButtonCo.enabled = false;

        _AppleTrue.SetActive(true);
        _AppleFlase.SetActive(false);
    }

    /// <summary>
    /// Finishes the approach that OnClickButtonEvent began: the state is held at Walk, with the
    /// direction taken from _Left/_Right, until the player is within m_MinDis, and then the player
    /// is snapped and the bump starts once.
    /// </summary>
    void FixedUpdate() {
        if (m_Open) {
            m_PlayerControl._State = Player_Controller.State.Walk;

            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.transform.position);

            if(Mathf.Abs(dis) < m_MinDis) {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _StartPos.transform.position;
                m_Player.transform.localRotation = _StartPos.transform.localRotation;
                // A negative x scale mirrors the player horizontally, so it faces the tree in a
                // fixed direction.
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
                // A kinematic body keeps physics from moving the snapped player during the
                // animation.
                m_Player.rigidbody2D.isKinematic = true;


                StartCoroutine(IE_Delaty());

                m_Open = false;
            }
        }
    }

    /// <summary>
    /// Hides the button, swaps the apple objects and takes control. A player already within 0.2 of
    /// _StartPos is snapped at once; otherwise FixedUpdate finishes the walk.
    /// </summary>
    void OnClickButtonEvent() {
        TweenAlpha.Begin(_Button, 0.2f, 0.0f);
        m_ButtonCo.enabled = false;

        _AppleFlase.SetActive(true);
        _AppleTrue.SetActive(false);

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        float dis = Vector3.Distance(m_Player.transform.position, _StartPos.transform.position);
        if (Mathf.Abs(dis) < m_MinDis) {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _StartPos.transform.position;
            m_Player.transform.localRotation = _StartPos.transform.localRotation;
            m_Player.transform.localScale = new Vector3(-1, 1, 1);

            m_Player.rigidbody2D.isKinematic = true;

            StartCoroutine(IE_Delaty());
        }
        else {
            // The player walks toward _StartPos. For example, with the player at x 5 and the start
            // at x 3, 5 > 3 sets _Left and the player walks left.
            if (m_Player.transform.position.x > _StartPos.transform.position.x) {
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
    /// Waits 0.2 s and then creates the load prefab; the player and tree are hidden only inside the
    /// creation callback, so nothing disappears before the prefab exists.
    /// </summary>
    IEnumerator IE_Delaty() {
        yield return new WaitForSeconds(0.2f);

        App.MgrPrefab.Create(gameObject, "PlayerBumpTree Load", (GameObject go) => {
            _PlayerBumpLoad = go;
            m_LoadPlayerBumpTreeAni = _PlayerBumpLoad.GetComponent<Animator>();

            m_LoadPlayerBumpTreeAni.Play("Player_BumpTree");

            _Tree.enabled = false;

            m_Player.SetActive(false);

            m_CameraFollow._IsFollow = false;

            m_ScenePlayerBumpTreeAni.Play("Player_BumpTree");

            _AppleFlase.SetActive(true);

            StartCoroutine(IE_UnloadAni());
        });
       
    }

    /// <summary>
    /// Lets the animation play for 3.5 s, places the player at _EndPos and pans the camera there
    /// over 0.2 s; camera following and player control return only after that pan.
    /// </summary>
    IEnumerator IE_UnloadAni() {
        yield return new WaitForSeconds(3.5f);

        m_Player.transform.position = _EndPos.transform.position;
        m_Player.transform.localRotation = _EndPos.transform.localRotation;


        m_Player.transform.localScale = new Vector3(-1, 1, 1);
        m_Player.SetActive(true);


        // The camera keeps its own z, so only x and y move.
        Vector3 pos = new Vector3(_EndPos.transform.position.x, _EndPos.transform.position.y, m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.2f, pos);

        yield return new WaitForSeconds(0.2f);

        _Tree.enabled = true;
        _AppleTrue.SetActive(true);
        _AppleFlase.SetActive(false);

        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;

        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");
        m_PlayerControl._Right = false;
        m_PlayerControl._Left = false;
        m_Player.rigidbody2D.isKinematic = false;
        
        // Frees the prefab that IE_Delaty's callback stored in _PlayerBumpLoad.
        App.MgrPrefab.Unload(_PlayerBumpLoad, 0f);
    }

    /// <summary>
    /// Delay for the drag-release path; control is already taken, so taps are ignored during the
    /// wait.
    /// </summary>
    IEnumerator IE_PlayerLoading() {
        yield return new WaitForSeconds(1.0f);

        OnClickButtonEvent();
    }
}
