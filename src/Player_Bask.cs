/*
 * Runs a scripted sunbathing sequence under a sun shade. Standing in _Trigger fades in _Button. A
 * tap, or dragging the player onto the button and releasing, sets the controller to SystemControl,
 * and FixedUpdate walks the character to _BaskEnterPos. Enter hides the player and loads the enter
 * prefab. IE_BaskLoop pans the camera and swaps that prefab for a looping one under
 * _LoadBaskLoopParent. Pressing that parent calls Exit, and IE_ExitSunShade brings the player back
 * at _BaskExitPos.
 */
using UnityEngine;
using System.Collections;

public class Player_Bask : MonoBehaviour {
	/// <summary>
	/// 借此控制开启晒太阳事件发动
	/// </summary>
	public GameObject _Button;
	public GameObject _Trigger;

	public GameObject _Visible;
	public GameObject _Glasses;
	public Animator _SunShadeAni;

	public GameObject _LoadBaskEnterParent;
	public GameObject _LoadBaskLoopParent;
	public GameObject _SaskIdle;
	public Transform _BaskEnterPos;
	public Transform _BaskExitPos;

	/// <summary>
	/// When true, Init starts in the loop state, with the player hidden at _BaskExitPos, and skips
	/// the walk-in and enter steps.
	/// </summary>
	public bool _First;

	private GameObject m_Player;
	private GameObject m_LoadBaskEnter;
	private GameObject m_LoadBaskLoop;
	private Animator m_LoadBaskEnterAni;
	private Animator m_LoadBaskLoopAni;
	private Player_Controller m_PlayerControl;
	private Collider2D m_OnClickCo;
	private Collider2D m_ButtonCo;
	private TweenScale m_ButtonScale;

	private CameraFollow m_CameraFollow;
	private UIDragObject m_UIDragObject;
	private SpriteRenderer m_PlayerSp;

	/// <summary>
	/// Set by OnClickButtonEvent while the character walks to _BaskEnterPos; FixedUpdate clears it
	/// on arrival.
	/// </summary>
	private bool m_Open;

	/// <summary>
	/// The button's Stay callback fires every physics step while overlapping; this flag lets only
	/// one IE_PlayerLoading start, until IE_ExitSunShade resets it.
	/// </summary>
	private bool m_OpenPassiveTrigger = true;
	/// <summary>
	/// Arrival radius in world units: a distance of 0.15 starts the entry, while 0.25 keeps
	/// walking.
	/// </summary>
	private float m_MinDis = 0.2f;

	#region MONOBEHAVIOR METHODS
	void Start() {
		Init();
		
		// Shows the button only in PlayerControl mode, so it stays hidden during the scripted
		// sequence.
		Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl) {
				m_ButtonCo.enabled = true;
				m_ButtonScale.enabled = true;
				TweenAlpha.Begin(_Button, 0.2f, 1);
			}
		};
		
		Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl) {
				m_ButtonCo.enabled = false;
				m_ButtonScale.enabled = false;
				TweenAlpha.Begin(_Button, 0.2f, 0);
			}
		};
		
		// Disabling the press collider first stops a second press from calling Exit again while
		// IE_ExitSunShade runs.
		UIEventListener.Get(_LoadBaskLoopParent).onPress += delegate(GameObject go, bool down) {
			if (down) {
				m_OnClickCo.enabled = false;

				if (App.MgrAudio.IsPlaying("cartoon_singing_loop")) {
					App.MgrAudio.Stop("cartoon_singing_loop");
				}

				Exit();
			}
		};

		// Drag path: once the dragged player is released (DragEnd) over the button, the tap logic
		// runs after IE_PlayerLoading's delay.
		Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) {
			if (other.tag == "Player") {
				if (m_OpenPassiveTrigger == true && !m_PlayerControl._Disable && (m_PlayerControl._State == Player_Controller.State.DragEnd)) {
					m_OpenPassiveTrigger = false;
					m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
					
					StartCoroutine(IE_PlayerLoading());
				}
			}
		};

		UIEventListener.Get(_Button).onClick += delegate(GameObject go) {
			// SystemControl means a scene owns the character, so taps are ignored.
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl) {
				return;
			}
			if ((m_PlayerControl._State == Player_Controller.State.Stop) || (m_PlayerControl._State == Player_Controller.State.Walk)) {
				OnClickButtonEvent();

				App.MgrAudio.Play("touch_blinking", false, 1, 1);
			}
		};
	}
	
	/// <summary>
	/// While m_Open is set, the Walk state is forced each step so the controller keeps the
	/// direction OnClickButtonEvent chose. Clearing m_Open on arrival stops a second entry
	/// coroutine from starting.
	/// </summary>
	void FixedUpdate() {
		if (m_Open) {
			m_PlayerControl._State = Player_Controller.State.Walk;

			float dis = Vector3.Distance(m_Player.transform.position, _BaskEnterPos.position);
			if (Mathf.Abs(dis) < m_MinDis) {
				StartCoroutine(IE_EnterSunShade());

				m_Open = false;
			}
		}
	}
	#endregion MONOBEHAVIOR METHODS

	#region PRIVATE METHODS
	/// <summary>
	/// Needs an object tagged Player and a main camera with CameraFollow. The button, the press
	/// area, the glasses and the idle object all start disabled or hidden.
	/// </summary>
	private void Init() {
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		m_ButtonCo = _Button.GetComponent<Collider2D>();
		m_ButtonScale = _Button.GetComponent<TweenScale>();
		m_OnClickCo = _LoadBaskLoopParent.GetComponent<Collider2D>();
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
		m_UIDragObject = m_Player.GetComponent<UIDragObject>();
		m_PlayerSp = m_Player.GetComponent<SpriteRenderer>();

		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		m_OnClickCo.enabled = false;
		_Glasses.SetActive(false);
		_SaskIdle.SetActive(false);

		// Rebuilds the state Enter and IE_BaskLoop would leave. The press area is enabled only in
		// the load callback, after m_LoadBaskLoopAni is set, because Exit needs that animator.
		if (_First) {
			_SaskIdle.SetActive(true);
			App.MgrAudio.Play("small-stream_loop", true, 1, 1);
			
			App.MgrPrefab.Create(_LoadBaskLoopParent, "Bask Load", delegate(GameObject baskloop) {
				m_LoadBaskLoop = baskloop;
				m_LoadBaskLoop.transform.localPosition = new Vector3(0, 0, 0);
				m_LoadBaskLoop.transform.localScale = new Vector3(1, 1, 1);
				m_LoadBaskLoopAni = m_LoadBaskLoop.GetComponent<Animator>();
				m_LoadBaskLoopAni.Play("Bask_Loop");

				_SaskIdle.SetActive(false);
				m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
				m_PlayerControl._State = Player_Controller.State.None;
				m_OnClickCo.enabled = true;
			}, PrefabFrom.Auto);

			_Button.SetActive(false);

			_SunShadeAni.Play("SunShade_Open");

			m_Player.transform.position = _BaskExitPos.position;
			// The scene relies on the player standing with no rotation.
			m_Player.transform.localRotation = Quaternion.identity;
			m_Player.transform.localScale = new Vector3(-1, 1, 1);

			m_PlayerSp.enabled = false;

			// Centres the camera on the trigger's x with follow off, as IE_BaskLoop does.
			m_CameraFollow._IsFollow = false;
			Vector3 v3 = new Vector3(_Trigger.transform.position.x, m_CameraFollow.transform.position.y, m_CameraFollow.transform.position.z);
			m_CameraFollow.transform.position = v3;
		}
	}
	
	/// <summary>
	/// Within m_MinDis of _BaskEnterPos it enters after 0.2 s. Otherwise it sets a walk direction
	/// and leaves arrival to FixedUpdate: a player at x 3 with the spot at x 1 gets _Left.
	/// </summary>
	private void OnClickButtonEvent() {
		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		TweenAlpha.Begin(_Button, 0.2f, 0);

		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

		float dis = Vector3.Distance(m_Player.transform.position, _BaskEnterPos.position);
		if (Mathf.Abs(dis) < m_MinDis) {
			StartCoroutine(IE_EnterSunShade());
		} else {
			if (m_Player.transform.position.x > _BaskEnterPos.position.x) {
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

	private IEnumerator IE_EnterSunShade() {
		yield return new WaitForSeconds(0.2f);
		Enter();
	}
	
	private IEnumerator IE_HideSunShadeAni() {
		yield return new WaitForSeconds(0.1f);
		_SunShadeAni.enabled = false;
	}
	
	/// <summary>
	/// Snaps the player to the enter spot in Idle. The player is deactivated only in the load
	/// callback, once the enter animation object exists.
	/// </summary>
	private void Enter() {
		m_CameraFollow._IsFollow = false;

		m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_Player.transform.position = _BaskEnterPos.position;
		m_Player.transform.localRotation = Quaternion.identity;
		m_Player.transform.localScale = new Vector3(-1, 1, 1);

		App.MgrPrefab.Create(_LoadBaskEnterParent, "Bask_Enter Load", delegate(GameObject bask) {
			m_LoadBaskEnter = bask;
			m_LoadBaskEnter.transform.localPosition = new Vector3(0, 0, 0);
			m_LoadBaskEnter.transform.localScale = new Vector3(1, 1, 1);
			m_LoadBaskEnterAni = m_LoadBaskEnter.GetComponent<Animator>();
			m_LoadBaskEnterAni.Play("Bask_Enter");

			_SunShadeAni.Play("SunShade");

			m_Player.SetActive(false);

			StartCoroutine(IE_BaskLoop());
		}, PrefabFrom.Auto);
	}
	
	/// <summary>
	/// Relies on m_LoadBaskLoopAni having been set by a loop prefab callback.
	/// </summary>
	private void Exit() {
		m_LoadBaskLoopAni.Play("Bask_Exit");

		StartCoroutine(IE_ExitSunShade());
	}

	/// <summary>
	/// Waits 0.4 s, then pans the camera for 1 s to the trigger's x, keeping y and z. It then swaps
	/// in the loop prefab and enables the press area that leads to Exit.
	/// </summary>
	private IEnumerator IE_BaskLoop() {
		yield return new WaitForSeconds(0.4f);
		
		Vector3 v3 = new Vector3(_Trigger.transform.position.x, m_CameraFollow.transform.position.y, m_CameraFollow.transform.position.z);
		TweenPosition.Begin(m_CameraFollow.gameObject, 1.0f, v3);

		yield return new WaitForSeconds(1.0f);

		App.MgrPrefab.Create(_LoadBaskLoopParent, "Bask Load", delegate(GameObject baskloop) {
			m_LoadBaskLoop = baskloop;
			m_LoadBaskLoop.transform.localPosition = new Vector3(0, 0, 0);
			m_LoadBaskLoop.transform.localScale = new Vector3(1, 1, 1);
			m_LoadBaskLoopAni = m_LoadBaskLoop.GetComponent<Animator>();
			m_LoadBaskLoopAni.Play("Bask_Loop");

			// The enter prefab is unloaded only after the loop prefab is playing, so the two
			// animations overlap.
			App.MgrPrefab.Unload(m_LoadBaskEnter, 0);

			m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
			m_OnClickCo.enabled = true;
		}, PrefabFrom.Auto);
	}

	/// <summary>
	/// Timeline: 0.6 s for the exit clip, then a 0.8 s camera pan while the shade closes. The
	/// player and glasses reappear, and 0.2 s later the glasses fade over 0.5 s: about 2.1 s in
	/// all.
	/// </summary>
	private IEnumerator IE_ExitSunShade() {
		yield return new WaitForSeconds(0.6f);

		Vector3 v3 = new Vector3(_BaskExitPos.position.x, _BaskExitPos.position.y, m_CameraFollow.transform.position.z);
		TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, v3);

		_SunShadeAni.Play("SunShade_Close");

		// 等摄像机位置与背景眼镜校对位置偏移了之后再显示小恐龙。
		yield return new WaitForSeconds(0.8f);

		m_Player.transform.position = _BaskExitPos.position;
		m_Player.transform.localRotation = Quaternion.identity;
		m_Player.transform.localScale = new Vector3(-1, 1, 1);

		_Glasses.SetActive(true);
		_Glasses.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		
		m_Player.SetActive(true);
		m_PlayerSp.enabled = true;

		App.MgrPrefab.Unload(m_LoadBaskLoop, 0);
		
		// Dragging and the controller are re-enabled only if the scene is free or the unlock check
		// passes; otherwise these flags are left as they were.
		if ((App.MgrScene as MS_EXP)._IsFree || App.MgrUnlock.CheckUnlock()) {
			m_UIDragObject._Move = true;
			m_PlayerControl._Disable = false;
		}
		
		_Button.SetActive(true);
		
		m_OpenPassiveTrigger = true;
		
		m_CameraFollow._IsFollow = true;

		// Control returns before the glasses finish fading, so the player can move during the
		// fade.
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
		
		yield return new WaitForSeconds(0.2f);

		TweenAlpha.Begin(_Glasses, 0.5f, 0);
		
		yield return new WaitForSeconds(0.5f);
		
		_Glasses.SetActive(false);
	}

	/// <summary>
	/// During the 1 s wait the mode is already SystemControl, so taps are ignored.
	/// </summary>
	private IEnumerator IE_PlayerLoading() { 
		yield return new WaitForSeconds(1.0f);

		OnClickButtonEvent();
	}
	#endregion PRIVATE METHODS
}
