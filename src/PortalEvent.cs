/*
 * Runs a two-door teleport that moves the player from the up door to the down door or back. When
 * the foot touches a door, that door's arrow fades in and turns on. A click on the arrow, or
 * resting on it after a drag ends, puts the player under system control. The player is then either
 * snapped to the door or walked there by FixedUpdate through m_Open. Arrival starts the coroutine
 * chain IE_PlayerExitProtal, IE_Enter, IE_Exit, which hides the player, plays portal effects and
 * sounds, moves the player and camera to the other door and restores player control. Each stage
 * reads m_ProtalMode, and m_OpenPassiveTrigger blocks a second passive start until the chain
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class PortalEvent : MonoBehaviour
{
    /// <summary>
    /// 传送门模式
    /// </summary>
    public enum ProtalMode
    {
        /// <summary>
        /// Up means the player enters at _UpEnter and reappears at _DownEnter; Down is the reverse.
        /// </summary>
        Up,
        Down,
    }

    /// <summary>
    ///  转送门集合
    /// </summary>
	public Transform _UpEnter;
	public Transform _DownEnter;

    /// <summary>
    /// 箭头
    /// </summary>
    public GameObject _ArrowUp;
    public GameObject _ArrowDown;

    /// <summary>
    /// 传送上门、下门
    /// </summary>
    public GameObject _UpPortalPr;
    public GameObject _DownPortalPr;

    /// <summary>
    /// 传送门模式
    /// </summary>
    ProtalMode m_ProtalMode;

    /// <summary>
    /// 玩家控制脚本
    /// </summary>
    Player_Controller m_PlayerControl;

    /// <summary>
    /// 玩家
    /// </summary>
    GameObject m_Player;   
    
    /// <summary>
    /// 相机跟随
    /// </summary>
	CameraFollow m_CameraFollow;

    /// <summary>
    /// 箭头碰撞框
    /// </summary>
	Collider2D m_ArrowUp;
	Collider2D m_ArrowDown;

    /// <summary>
    /// 传送门
    /// </summary>
    GameObject m_Up;
    GameObject m_Down;

    /// <summary>
    /// 上下门动画
    /// </summary>
    Animator m_UpEnterPortal;
    Animator m_DownEnterPortal;

    /// <summary>
    /// 向左走，还是向右走
    /// </summary>
    public bool _IsLeftProtal=true;


    /// <summary>
    /// 临时节点
    /// </summary>
    float X;
    /// <summary>
    /// LimitCamera writes X and Y, and IE_Enter reads them straight after as the camera's target.
    /// </summary>
    float Y;

    /// <summary>
    /// 玩家开始走
    /// </summary>
    bool m_Open;

    /// <summary>
    /// 是否开启被动触发
    /// </summary>
    bool m_OpenPassiveTrigger = true;

    /// <summary>
    /// 距离阀值
    /// </summary>
    float m_MinDis = 0.2f;

	/// <summary>
	/// Finds the player by tag and the CameraFollow on the main camera, so a Player-tagged object
	/// and a main camera must exist. It then wires up every door, arrow and click handler once.
	/// </summary>
	void Start()
	{
        // 玩家
		m_Player = GameObject.FindGameObjectWithTag("Player");

        // 玩家控制器
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();

        // 相机控制器
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();

        // 箭头碰撞体
		m_ArrowDown = _ArrowDown.GetComponent<Collider2D>();
		m_ArrowUp = _ArrowUp.GetComponent<Collider2D>();

		// Each arrow's collider receives its clicks and stay events, so an arrow stays inert until
		// the foot touches its door.
		m_ArrowUp.enabled=false;
		m_ArrowDown.enabled=false;

		//->上门
		Collider2DEvent.Get(_UpEnter.gameObject).Event_TriggerEnter2D += (go, other) =>
		{
            if (other.tag == "Player_Foot")
            {
                // Fades the arrow to full alpha over 0.2 seconds; exiting fades it back to 0.
                TweenAlpha.Begin(_ArrowUp, 0.2f, 1);

                m_ArrowUp.enabled = true;
			}
		};
		
		Collider2DEvent.Get(_UpEnter.gameObject).Event_TriggerExit2D += (go, other) =>
		{
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ArrowUp, 0.2f, 0);

                m_ArrowUp.enabled = false;
			}
		};

		//->下门
		Collider2DEvent.Get(_DownEnter.gameObject).Event_TriggerEnter2D += (go, other) =>
		{
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ArrowDown, 0.2f, 1);

                m_ArrowDown.enabled = true;
			}
		};
		
		Collider2DEvent.Get(_DownEnter.gameObject).Event_TriggerExit2D += (go, other) =>
		{
            if (other.tag == "Player_Foot")
            {
                TweenAlpha.Begin(_ArrowDown, 0.2f, 0);

                m_ArrowDown.enabled = false;
			}
		};

        //-> 上门被动触发
        Collider2DEvent.Get(_ArrowUp).Event_TriggerStay2D += (go, other) =>
        {
            // The passive start needs a drag that ended with the player on the arrow. The flag is
            // cleared first so that later stay events in the same contact start no more
            // coroutines. Only the end of IE_Exit sets it again.
            if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                // Control is taken at once, but the walk or teleport starts after the one-second
                // wait in IE_PlayerLoading.
                StartCoroutine(IE_PlayerLoading(true));
            }
        };

        //-> 下门被动触发
        Collider2DEvent.Get(_ArrowDown).Event_TriggerStay2D += (go, other) =>
        {
            if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                m_OpenPassiveTrigger = false;
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                StartCoroutine(IE_PlayerLoading(false));
            }
        };

		//-> 按下上门箭头
		UIEventListener.Get(_ArrowUp).onClick += delegate(GameObject go)
		{
			// Clicks are ignored during a trip, because every start sets SystemControl and only
			// IE_Exit sets PlayerControl again.
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
			{
				return;
			}

			// Only a stopped or walking player can start a trip; Drag and DragEnd ignore the
			// click.
			if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickUpButtonEvent();

                App.MgrAudio.Play("touch_blinking", false, 1f, 1f);
			}
		};

		//-> 按下下门箭头
		UIEventListener.Get(_ArrowDown).onClick += delegate(GameObject go)
		{
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
			{
				return;
			}

			if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickDownButtonEvent();

                App.MgrAudio.Play("touch_blinking", false, 1f, 1f);
			}
		};
	}

    /// <summary>
    /// 开始走寻
    /// </summary>
	void FixedUpdate()
    {
        // While m_Open is set, the state is forced to Walk on each physics step, using the
        // direction the click handler chose. This goes on until the player is within m_MinDis of
        // the target door.
        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;

            /// 上门->
            if (m_ProtalMode == ProtalMode.Up)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _UpEnter.position);

                // For example, at 0.15 from the door with m_MinDis 0.2, the player is snapped onto
                // the door and the exit sequence starts.
                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_CameraFollow._IsFollow = false;
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");

                    m_Player.transform.position = _UpEnter.position;
                    m_Player.transform.localRotation = _UpEnter.localRotation;
                    m_Player.transform.localScale = new Vector3(-1, 1, 1);

                    StartCoroutine(IE_PlayerExitProtal());

                    // Clearing m_Open stops the walk, so the arrival steps run only once.
                    m_Open = false;
                }
            }

            /// 下门->
            if (m_ProtalMode == ProtalMode.Down)
            {
                float dis = Vector3.Distance(m_Player.transform.position, _DownEnter.position);

                if (Mathf.Abs(dis) < m_MinDis)
                {
                    m_CameraFollow._IsFollow = false;
                    m_PlayerControl._State = Player_Controller.State.Stop;
                    m_PlayerControl._PlayerAnimator.Play("Idle");

                    m_Player.transform.position = _DownEnter.position;
                    m_Player.transform.localRotation = _DownEnter.localRotation;

                    // True gives scale (1, 1, 1) and false gives (-1, 1, 1), which mirrors the
                    // player horizontally at the down door.
                    if (_IsLeftProtal == true)
                    {
                        m_Player.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        m_Player.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    StartCoroutine(IE_PlayerExitProtal());

                    m_Open = false;
                }
            }
        }
	}


    #region CallBack
    
    /// <summary>
    /// 按下 上门箭头
    /// </summary>
	void OnClickUpButtonEvent()
	{
		// Sets control and mode first, because FixedUpdate and every later coroutine branch on
		// m_ProtalMode.
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
		m_ProtalMode = ProtalMode.Up;

		// Hides and turns off the arrow so it cannot be clicked or stayed on again during the
		// trip.
		TweenAlpha.Begin(_ArrowUp, 0.2f, 0);
		m_ArrowUp.enabled = false;

		float dis = Vector3.Distance(m_Player.transform.position, _UpEnter.position);

        // 强制传送
        if (Mathf.Abs(dis) < m_MinDis)
		{
			m_CameraFollow._IsFollow = false;
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");

			m_Player.transform.position = _UpEnter.position;
			m_Player.transform.localRotation = _UpEnter.localRotation;
			m_Player.transform.localScale = new Vector3(-1, 1, 1);

			StartCoroutine(IE_PlayerExitProtal());
		}
        else
        {
            // Picks the walk direction toward the door. A player at x 5 with the door at x 2 walks
            // left, and equal x also walks left.
            if (m_Player.transform.position.x >= _UpEnter.position.x)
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
    /// 按下 下门箭头
    /// </summary>
	void OnClickDownButtonEvent()
	{
		// Does the same as OnClickUpButtonEvent but for the down door; here the arrival scale
		// depends on _IsLeftProtal.
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

		m_ProtalMode = ProtalMode.Down;

		TweenAlpha.Begin(_ArrowDown, 0.2f, 0);
		m_ArrowDown.enabled = false;

		float dis = Vector3.Distance(m_Player.transform.position, _DownEnter.position);

        // 强制传送
        if (Mathf.Abs(dis) < m_MinDis)
		{
			m_CameraFollow._IsFollow = false;
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");

			m_Player.transform.position = _DownEnter.position;
			m_Player.transform.localRotation = _DownEnter.localRotation;

            if (_IsLeftProtal == true)
            {
                m_Player.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                m_Player.transform.localScale = new Vector3(-1, 1, 1);
            }

			StartCoroutine(IE_PlayerExitProtal());
		}
        else
        {
            if (m_Player.transform.position.x >= _DownEnter.position.x)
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
    /// 玩家消失
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_PlayerExitProtal()
    {
        // After 0.1 seconds, spawns the enter effect at the departure door's origin, plays it and
        // hides the player.
        yield return new WaitForSeconds(0.1f);

        // 上门进入
        if (m_ProtalMode == ProtalMode.Up)
        {
            // The instance is kept in m_Up so that IE_Exit can destroy it.
            m_Up = Instantiate(_UpPortalPr) as GameObject;
            m_Up.transform.parent = _UpEnter;
            m_Up.transform.localPosition = new Vector3(0, 0, 0);
            m_UpEnterPortal = m_Up.GetComponent<Animator>();
            m_UpEnterPortal.Play("Player_EnterPortal");

            App.MgrAudio.MultPlay("jump", 1f, 1f);

            // Deactivating the player also turns off its colliders and components until IE_Exit
            // turns it back on.
            m_Player.SetActive(false);

            StartCoroutine(IE_Enter());
        }

        // 下门进入
        if (m_ProtalMode == ProtalMode.Down)
        {
            m_Down = Instantiate(_DownPortalPr) as GameObject;
            m_Down.transform.parent = _DownEnter;
            m_Down.transform.localPosition = new Vector3(0, 0, 0);
            m_DownEnterPortal = m_Down.GetComponent<Animator>();
            m_DownEnterPortal.Play("Player_EnterPortal");

            App.MgrAudio.MultPlay("jump", 1f, 1f);

            m_Player.SetActive(false);

            StartCoroutine(IE_Enter());
        }
    }

    /// <summary>
    /// 玩家传送  // 玩家传送 出现动画
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_Enter()
    {
        // Timing: after 0.4 s the first portal sound plays, after 0.4 s more the camera and player
        // move, and after another 0.4 s the exit effect appears.
        yield return new WaitForSeconds(.4f);

        App.MgrAudio.MultPlay("protal_1", 1f, 1f);

        yield return new WaitForSeconds(0.4f);

        // 改变相机跟随位置
        // 玩家位置
        if (m_ProtalMode == ProtalMode.Up)
        {
            // Tweens the camera object to the clamped (X, Y), keeping its z, while following is
            // still off.
            LimitCamera(_DownEnter);

            TweenPosition.Begin(m_CameraFollow.gameObject, 0.2f,
                                new Vector3(X, Y, m_CameraFollow.transform.position.z));

            // 玩家传送到下门位置
            m_Player.transform.position = _DownEnter.position;
            // The hidden player takes the arrival door's position, rotation and scale, so here the
            // scale comes from the door and not from _IsLeftProtal.
            m_Player.transform.localRotation = _DownEnter.localRotation;
            m_Player.transform.localScale = _DownEnter.localScale;
        }

        if (m_ProtalMode == ProtalMode.Down)
        {
            LimitCamera(_UpEnter);

            TweenPosition.Begin(m_CameraFollow.gameObject, 0.4f,
                                new Vector3(X, Y, m_CameraFollow.transform.position.z));

            // 玩家传送到上门位置
            m_Player.transform.position = _UpEnter.position;
            m_Player.transform.localRotation = _UpEnter.localRotation;
            m_Player.transform.localScale = _UpEnter.localScale;
        }
        
        yield return new WaitForSeconds(.4f);

        // 玩家出现动画

        // 选择 那个门，出现动画
        if (m_ProtalMode == ProtalMode.Up)
        {
            // The departure effect from IE_PlayerExitProtal stays in m_Up, so both effects of the
            // trip are still referenced for IE_Exit.
            m_Down = Instantiate(_DownPortalPr) as GameObject;
            m_Down.transform.parent = _DownEnter;
            m_Down.transform.localPosition = new Vector3(0, 0, 0);
            m_DownEnterPortal = m_Down.GetComponent<Animator>();
            m_DownEnterPortal.Play("Player_ExitProtal");

            /* 音效 */
            App.MgrAudio.MultPlay("protal_2", 1f, 1f);
            App.MgrAudio.MultPlay("jump_land", 1f, 1f);

            StartCoroutine(IE_Exit());
        }

        if (m_ProtalMode == ProtalMode.Down)
        {
            m_Up = Instantiate(_UpPortalPr) as GameObject;
            m_Up.transform.parent = _UpEnter;
            m_Up.transform.localPosition = new Vector3(0, 0, 0);
            m_UpEnterPortal = m_Up.GetComponent<Animator>();
            m_UpEnterPortal.Play("Player_ExitProtal");

            /* 音效 */
            App.MgrAudio.MultPlay("protal_2", 1f, 1f);
            App.MgrAudio.MultPlay("jump_land", 1f, 1f);

            StartCoroutine(IE_Exit());
        }
    }

    /// <summary>
    /// 玩家回归玩家控制状态
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_Exit()
    {
        // The player reappears 0.8 seconds after the exit effect starts. After 0.2 seconds more,
        // camera following and player control return, with the state set to Stop.
        yield return new WaitForSeconds(0.8f);

        if (m_ProtalMode == ProtalMode.Up)
        {
            m_Player.SetActive(true);

            yield return new WaitForSeconds(0.2f);

            m_CameraFollow._IsFollow = true;

            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            // Clearing _Left and _Right drops the walk direction set by the click handler.
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        }

        if (m_ProtalMode == ProtalMode.Down)
        {
            m_Player.SetActive(true);

            yield return new WaitForSeconds(0.2f);

            m_CameraFollow._IsFollow = true;

            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        }

        // 删除协程生成的动画
        Destroy(m_Up);
        // Destroys both effect instances of this trip, one at each door.
        Destroy(m_Down);


        // Passive starts are allowed again only once the trip has fully finished.
        m_OpenPassiveTrigger = true;
    }

    /// <summary>
    /// 玩家加载
    /// </summary>
    /// <param name="up"></param>
    /// <returns></returns>
    IEnumerator IE_PlayerLoading(bool up)
    {
        // Waits one second after a passive trigger, then runs the arrow's click logic for the
        // chosen door, including its distance check.
        yield return new WaitForSeconds(1f);

        if (up == true)
        {
            OnClickUpButtonEvent();
        }
        else
        {
            OnClickDownButtonEvent();
        }
    }

    #endregion

    #region Function
    /// <summary>
    /// Clamps the target's x and y into the box from _MinXAndY to _MaxXAndY and stores them in X
    /// and Y. For example, with x bounds -10 to 10, a door at x 14 gives X 10 and one at x 3 gives
    /// X 3.
    /// </summary>
    void LimitCamera(Transform target)
    {

        // 当相机移动到某处的时候强制锁定相机的移动轨迹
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
        }
        else if (target.position.y > m_CameraFollow._MaxXAndY.y)
        {
            Y = m_CameraFollow._MaxXAndY.y;
        }
        else
        {
            Y = target.position.y;
        }
    }

    #endregion
}
