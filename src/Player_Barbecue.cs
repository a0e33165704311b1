/*
 * Runs a dragon barbecue interaction. When the player's foot is inside _Trigger, a button fades
 * in, and a click or drag-release onto it puts the player under system control. OnClickButtonEvent
 * loads the dragon prefab and, unless the player is already at _StartTr, sets a facing and lets
 * FixedUpdate walk them there. On arrival the player prefab is loaded, and its callback starts
 * IE_UnloadAni. That coroutine hides the real player and dragon, plays both loaded clips, drives
 * the fire and kebab on a fixed timeline, and then restores the scene and control. m_State pauses
 * random dragon idles while the barbecue runs.
 */
using UnityEngine;
using System.Collections;
public class Player_Barbecue : MonoBehaviour {
    /// <summary>
    /// Idle allows random idle clips. Barbeuce is set in the player prefab callback and cleared at
    /// the end of IE_UnloadAni.
    /// </summary>
    public enum DragonState { Idle, Barbeuce }
    public GameObject _Button;
    public GameObject _Trigger;
    public GameObject _PlayerBarbeuceParen;
    public GameObject _Dragon;
    public GameObject _Kebab;
    public GameObject _Fire;
    public GameObject _Visible;
    public Transform _StartTr;
    public Transform _EndTr;

    private GameObject m_Player;
    private GameObject m_LoadPlayerBarbeuce;
    private GameObject m_LoadDragonBarbeuce;
    private Animator m_LoadPlayerBarbeuceAni;
    private Animator m_LoadDragonBarbeuceAni;
    private Animator m_SceneDragonAni;
    private Animator m_FireAni;
    private SpriteRenderer m_FireSp;
    private Player_Controller m_PlayerControl;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private CameraFollow m_CameraFollow;
    private DragonState m_State;
    /// <summary>
    /// Cleared by the drag-release route and set again only at the end of IE_UnloadAni, so that
    /// route fires once per cycle.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;
    /// <summary>
    /// True while the player walks toward _StartTr.
    /// </summary>
    private bool m_Open;
    private float m_MinDis = 0.2f;
    void Start()
    {
        Init();

        // Has no visibility or disabled check. aniIndex 1 to 3 picks DragonBarbeuce_Idle01 to
        // DragonBarbeuce_Idle03, with bounds 3 and 5 passed to RandomMethod.
        App.MgrTool.RandomMethod(gameObject, delegate ()
        {
            if (m_State == DragonState.Idle)
            {
                int aniIndex = Random.Range(1, 4);
                m_SceneDragonAni.Play("DragonBarbeuce_Idle0" + aniIndex);
            }
        }, 3f, 5f);

        // Both foot handlers act only under player control, so the button stays hidden during the
        // barbecue.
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
        // Drag-release route: dropping the player on the button in state DragEnd waits one second,
        // then runs the click path.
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
        // The button starts with collider and scale tween off until the foot enters _Trigger.
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();

        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_SceneDragonAni = _Dragon.GetComponent<Animator>();
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_FireAni = _Fire.GetComponent<Animator>();
        m_FireSp = _Fire.GetComponent<SpriteRenderer>();
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
    }
    void FixedUpdate()
    {
        if (m_Open == true)
        {
            // Walk is set before the distance test on every step, until the player is within
            // m_MinDis of _StartTr.
            m_PlayerControl._State = Player_Controller.State.Walk;
            float disX = Vector3.Distance(m_Player.transform.position, _StartTr.position);
            if (Mathf.Abs(disX) < m_MinDis)
            {
                // On arrival the player is stopped and snapped to _StartTr with no rotation and
                // unit scale. m_Open is cleared before the prefab request, so the request is made
                // only once.
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
                m_Player.transform.position = _StartTr.position;
                m_Player.transform.localRotation = Quaternion.identity;
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
                m_Open = false;
                // Loads into the same parent as the dragon prefab. Its callback, not this method,
                // switches to Barbeuce and starts IE_UnloadAni.
                App.MgrPrefab.Create(_PlayerBarbeuceParen, "PlayerBarbecue Load", delegate (GameObject playerBarbeuce)
                {
                    m_LoadPlayerBarbeuce = playerBarbeuce;
                    m_LoadPlayerBarbeuce.transform.localPosition = new Vector3(0, 0, 0);
                    m_LoadPlayerBarbeuce.transform.localScale = new Vector3(1f, 1f, 1f);
                    m_LoadPlayerBarbeuceAni = m_LoadPlayerBarbeuce.GetComponent<Animator>();
                    m_State = DragonState.Barbeuce;
                    StartCoroutine(IE_UnloadAni());
                });
            }
        }
    }
    /// <summary>
    /// Shared by click and drag-release. The dragon prefab is requested first; the player prefab is
    /// requested either here, when the player is already at _StartTr, or later in FixedUpdate.
    /// </summary>
    void OnClickButtonEvent()
    {
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        App.MgrPrefab.Create(_PlayerBarbeuceParen, "DragonBarbecue Load", delegate (GameObject dragonBarbeuce)
        {
            m_LoadDragonBarbeuce = dragonBarbeuce;
            m_LoadDragonBarbeuce.transform.localPosition = new Vector3(0, 0, 0);
            m_LoadDragonBarbeuce.transform.localScale = new Vector3(1f, 1f, 1f);
            m_LoadDragonBarbeuceAni = m_LoadDragonBarbeuce.GetComponent<Animator>();
        });

        float disX = Vector3.Distance(m_Player.transform.position, _StartTr.position);
        if (Mathf.Abs(disX) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_Player.transform.position = _StartTr.position;
            m_Player.transform.localRotation = Quaternion.identity;
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
            App.MgrPrefab.Create(_PlayerBarbeuceParen, "PlayerBarbecue Load", delegate (GameObject playerBarbeuce)
            {
                m_LoadPlayerBarbeuce = playerBarbeuce;
                m_LoadPlayerBarbeuce.transform.localPosition = new Vector3(0, 0, 0);
                m_LoadPlayerBarbeuce.transform.localScale = new Vector3(1f, 1f, 1f);
                m_LoadPlayerBarbeuceAni = m_LoadPlayerBarbeuce.GetComponent<Animator>();
                m_State = DragonState.Barbeuce;
                StartCoroutine(IE_UnloadAni());
            });
        }
        else
        {
            // Faces toward _StartTr: left when the player is to its right, otherwise right.
            if (m_Player.transform.position.x > _StartTr.position.x)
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
    /// Timeline in seconds, counted after the first 0.2 s wait. At 0 the clips start and the camera
    /// pans to 2 units above _EndTr over 0.5 s. Then: 0.3 Fire_Up; 0.9 kebab hidden; fire order 20
    /// at 1.1, 60 at 1.55, 20 at 1.85, 60 at 2.3, 20 at 2.45, 60 at 3.5; 5.9 kebab shown; 6.2 order
    /// 40 and pan back; 7.2 restore. Both loaded Animators are used, so the dragon prefab callback
    /// must have run first.
    /// </summary>
    IEnumerator IE_UnloadAni()
    {
        yield return new WaitForSeconds(0.2f);
        m_LoadPlayerBarbeuceAni.Play("PlayerBarbecue");
        m_LoadDragonBarbeuceAni.Play("DragonBarbecue");
        m_Player.SetActive(false);
        _Dragon.SetActive(false);
        m_CameraFollow._IsFollow = false;

        Vector3 camerPos = new Vector3(_EndTr.position.x, _EndTr.position.y + 2f,
            m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, camerPos);
        yield return new WaitForSeconds(0.3f);
        m_FireAni.Play("Fire_Up");
        yield return new WaitForSeconds(0.6f);
        _Kebab.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        // Switching sortingOrder between 20 and 60 draws the fire behind or in front of sprites
        // whose orders lie between those values.
        m_FireSp.sortingOrder = 20;
        yield return new WaitForSeconds(0.45f);
        m_FireSp.sortingOrder = 60;
        yield return new WaitForSeconds(0.3f);
        m_FireSp.sortingOrder = 20;
        yield return new WaitForSeconds(0.45f);
        m_FireSp.sortingOrder = 60;
        yield return new WaitForSeconds(0.15f);
        m_FireSp.sortingOrder = 20;
        yield return new WaitForSeconds(1.05f);
        m_FireSp.sortingOrder = 60;
        yield return new WaitForSeconds(2.4f);
        _Kebab.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        m_FireSp.sortingOrder = 40;

        // The camera returns to _EndTr at its current z; the 1 s wait covers the 0.8 s tween.
        camerPos = new Vector3(_EndTr.position.x, _EndTr.position.y,
            m_CameraFollow.transform.position.z);
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, camerPos);
        yield return new WaitForSeconds(1f);
        // The player reappears at _EndTr, the dragon returns, the fire goes down and both prefabs
        // are unloaded. State, the drag-release guard, camera follow and player control are then
        // reset, with the player stopped, idle and facing neither way.
        m_Player.transform.position = _EndTr.position;
        m_Player.transform.localRotation = Quaternion.identity;
        m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
        m_Player.SetActive(true);
        _Dragon.SetActive(true);
        m_FireAni.Play("Fire_Down");
        App.MgrPrefab.Unload(m_LoadDragonBarbeuce);
        App.MgrPrefab.Unload(m_LoadPlayerBarbeuce);
        m_State = DragonState.Idle;
        m_OpenPassiveTrigger = true;
        m_CameraFollow._IsFollow = true;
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
