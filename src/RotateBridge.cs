/*
 * Tilts this object about z in proportion to how far the player stands right of _PointTr while
 * m_OpenBridge is set. A click opens the bridge, hides the sea monster's button, clears its
 * m_isTrigger and tweens to the computed tilt. Standing on _BridgeCollider then re-tilts it each
 * step, landing from a drag on _BridgeTrigger tweens to the new tilt, and entering
 * _WailBridgeTrigger tweens to 21 degrees. A tilt under 0.2 or the bridge leaving view closes it:
 * rotation reset, button shown, m_isTrigger set again.
 */
using UnityEngine;
using System.Collections;

public class RotateBridge : MonoBehaviour {

    public GameObject _Button;
    public GameObject _BridgeTrigger;
    public GameObject _BridgeCollider;
    public GameObject _WailBridgeTrigger;
    public GameObject _Visible;
    public Transform _PointTr;

    public Player_SeaMonster _PlayerAndSeaMonster;

    private GameObject m_Player;
    private Player_Controller m_PlayerControl;
    private Collider2D m_ButtonCo;
    private TweenScale m_ButtonScale;
    private Transform m_Transform;
    /// <summary>
    /// Tilt in degrees: the player's x offset from _PointTr clamped to 0–14 and scaled by 1.5, so 0
    /// to 21; an offset of 6 gives 9 and a rotation of z -9.
    /// </summary>
    private float m_Dis;

    [HideInInspector]
    public bool m_OpenBridge;
    private bool m_OpenPassiveTrigger = true;

    void Start()
    {
        Init();

        VisibleEvent.Get(_Visible).Event_BecameInvisible += delegate()
        {
            ButtonHideAndShow(true,1);
            m_Transform.localRotation = Quaternion.identity;
            // Clearing m_isTrigger while open and setting it on close ties the sea monster's
            // trigger to the bridge being shut.
            _PlayerAndSeaMonster.m_isTrigger = true;
            m_OpenBridge = false;
        };

        Collider2DEvent.Get(_BridgeCollider).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Player_Foot")
            {
                if(m_OpenBridge && m_PlayerControl._State != Player_Controller.State.Drag)
                {
                    float dis = m_Player.transform.position.x - _PointTr.position.x;
                    // A player at or left of _PointTr clamps to 0, falls under 0.2 and closes the
                    // bridge below.
                    m_Dis = Mathf.Clamp(dis, 0f, 14f);
                    m_Dis *= 1.5f;
                    m_Transform.localRotation = Quaternion.Euler(0f, 0f, -m_Dis);

                    if (m_Dis < 0.2f)
                    {
                        ButtonHideAndShow(true,1);
                        m_Transform.localRotation = Quaternion.identity;
                        _PlayerAndSeaMonster.m_isTrigger = true;
                        m_OpenBridge = false;
                    }
                }
            }
        };

        Collider2DEvent.Get(_BridgeTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
        {
                if (other.tag == "Player")
                {
                    if (m_OpenBridge && m_PlayerControl._State == Player_Controller.State.DragEnd)
                    {
                        // Reads the current tilt back as a positive angle: a rotation of z -9
                        // reports eulerAngles.z 351, giving 9; at rest it gives 360.
                        float fBridgeAngle = 360f - m_Transform.localRotation.eulerAngles.z;

                        float dis = m_Player.transform.position.x - _PointTr.position.x;
                        m_Dis = Mathf.Clamp(dis, 0f, 14f);
                        m_Dis *= 1.5f;

                        // Any difference, however small, starts a tween and takes control for half
                        // a second.
                        if (m_Dis != fBridgeAngle)
                        {
                            m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                            iTween.RotateTo(gameObject, new Vector3(0f, 0f, -m_Dis), 0.5f);
                            // Stopping earlier coroutines makes control return 0.5 s after this
                            // tween rather than after an earlier one.
                            StopAllCoroutines();
                            StartCoroutine(IE_RestoreControl());
                        }

                        if (m_Dis < 0.2f)
                        {
                            ButtonHideAndShow(true,1);
                            m_Transform.localRotation = Quaternion.identity;
                            m_OpenBridge = false;
                            _PlayerAndSeaMonster.m_isTrigger = true;
                        }
                    }
                }
        };

        Collider2DEvent.Get(_WailBridgeTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
        {
                if (other.tag == "Player" && m_PlayerControl._State != Player_Controller.State.Drag && m_OpenBridge && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
                {
                    float fBridgeAngle = 360f - m_Transform.localRotation.eulerAngles.z;
                    // Distance from the full 21-degree tilt: a bridge at 9 is 12 away and is
                    // tweened to -21, while one within 1 degree is left alone.
                    float SprintAngle = fBridgeAngle - 21f;

                    if (Mathf.Abs(SprintAngle) > 1f) {
                        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                        iTween.RotateTo(gameObject, new Vector3(0f, 0f, -21), 0.5f);
                        StartCoroutine(IE_RestoreControl());
                    }
                }
        };

        UIEventListener.Get(_Button).onClick += delegate(GameObject go)
        {
            OnClickButtonEvent();
        };
    }

    //初始化
    private void Init()
    {
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        m_Transform = transform;
    }

    //按鈕觸發
    private void OnClickButtonEvent() {
        ButtonHideAndShow(false, 0);
        m_OpenBridge = true;
        // Control is taken for the 0.5 s tween and given back by IE_RestoreControl.
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        _PlayerAndSeaMonster.ButtonHideAndShow(false,0);
        _PlayerAndSeaMonster.m_isTrigger = false;
        float dis = m_Player.transform.position.x - _PointTr.position.x;
        m_Dis = Mathf.Clamp(dis, 0f, 14f);
        m_Dis *= 1.5f;
        iTween.RotateTo(gameObject, new Vector3(0f, 0f, -m_Dis), 0.5f);
        StartCoroutine(IE_RestoreControl());
    }

    /// IE:恢复玩家控制桥梁
    IEnumerator IE_RestoreControl()
    {
        yield return new WaitForSeconds(0.5f);
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
    }

    /// <summary>
    /// show turns on the button's collider and scale tween; alpha sets the target alpha, 1 shown
    /// or 0 hidden.
    /// </summary>
    public void ButtonHideAndShow(bool show, int alpha)
    {
        m_ButtonCo.enabled = show;
        m_ButtonScale.enabled = show;
        TweenAlpha.Begin(_Button, 0.2f, alpha);
    }
}
