/*
 * Runs a rope elevator with two pedals. When the player's foot is near the top or bottom, that
 * spot's button fades in. A ride starts when the player clicks the button or is dragged and
 * dropped onto it. The player is taken out of player control and walked to a boarding spot, then
 * deactivated, and a loaded jump animation takes their place on the right pedal. Coroutines then
 * tween the pedals and ropes, play the dragon and jump clips, restore the player at the other end
 * and hand control back. The steps coordinate through shared flags: m_Open, m_isUp, m_isLeft,
 * m_isRight, m_OpenPassiveTrigger and m_isHide.
 */
using UnityEngine;
using System.Collections;

public class Player_Elevator : MonoBehaviour
{
	/// <summary>
	/// IE_LiftUp sets Idle and IE_UpEnter sets Jump. The random idle callback on the loaded dragon
	/// only plays while the state is Idle, so the dragon stops idling once the descent begins.
	/// </summary>
	public enum KuytDragonState
	{
		Idle,
		Jump,
	}

	#region Component
	public GameObject _ButtonUp;
	public GameObject _ButtonDown;

	public GameObject _RopeLeft;
	public GameObject _RopeRight;

	public GameObject _PedalLeft;
	public GameObject _PedalRight;

	public GameObject _LeavesTriggerLeft;
	public GameObject _LeavesTriggerRight;

	public GameObject _DownTrigger;
	public GameObject _UpTrigger;

	/// <summary>
	/// The scene dragon is visible while no ride is in progress. IE_DownEnter hides it and loads a
	/// copy under _SceneKuytDragonParent at the same local position. IE_UpEnter shows it again and
	/// unloads that copy.
	/// </summary>
	public GameObject _SceneKuytDragon;
	public GameObject _SceneKuytDragonParent;
	#endregion

	#region Variable
	private Collider2D m_ButtonUpCo;
	private Collider2D m_ButtonDownCo;

	private TweenScale m_ButtonUpScale;
	private TweenScale m_ButtonDownScale;

	private GameObject m_Player;
	public Transform _CameraTr;
	public Transform _UpTr;
	public Transform _DownLeftTr;
	public Transform _DownRightTr;
	/// <summary>
	/// Takes the place of the deactivated player during a ride. It is created under _PedalRight, so
	/// it moves with that pedal's tween.
	/// </summary>
	private GameObject m_LoadPlayerJump;
	private GameObject m_LoadKuytDragon;

	private Animator m_LoadDragonAni;
	private Animator m_SceneKuytDragonAni;
	private Animator m_LoadPlayerJumpAni;

	private Player_Controller m_PlayerControl;
	private CameraFollow m_CameraFollow;
	private KuytDragonState m_State;

	public SimulateRopeEvent m_SimulateRopEvent;

	/// <summary>
	/// Set to true by LiftUp and to false by LiftDown. The two leaf triggers read it in opposite
	/// ways, so a leaf's visibility depends on the last lift direction and on which trigger it
	/// entered.
	/// </summary>
	private bool m_isHide;
	/// <summary>
	/// Starts true. It is cleared when a drop onto a button starts a ride and is set again only at
	/// the end of IE_LiftUp or IE_UpEnter. A player held over a button therefore starts just one
	/// ride per stay.
	/// </summary>
	private bool m_OpenPassiveTrigger = true;
	/// <summary>
	/// Radius for counting as arrived at a spot. For example, a player 0.15 units from _UpTr is
	/// snapped onto it at once, while one 0.3 units away is walked there first.
	/// </summary>
	private float m_MinDis = 0.2f;

	/// <summary>
	/// Set when the player must walk to a boarding spot. FixedUpdate polls it and clears it on
	/// arrival.
	/// </summary>
	private bool m_Open;
	private bool m_isUp;
	private bool m_isLeft;
	private bool m_isRight;

	/// <summary>
	/// Duration of the pedal and rope tweens. The coroutines wait exactly this long before the next
	/// step, so the tweens finish before the jump-out clip plays.
	/// </summary>
	public float _MoveTime = 1f;
	#endregion

	void Start()
	{
		// Must run before the subscriptions below, because every handler uses the cached
		// colliders, tweens and player controller.
		Init();

		//The trigger event of trigger down
		Collider2DEvent.Get(_DownTrigger).Event_TriggerStay2D += (go, other) =>
		{
			// Stay fires on every physics step while the foot is inside, restarting the fade-in
			// each time. The control-mode check keeps the button from reappearing during a ride,
			// which runs under SystemControl.
			if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonDownCo.enabled = true;
				m_ButtonDownScale.enabled = true;
				TweenAlpha.Begin(_ButtonDown, 0.2f, 1);
			}
		};
		Collider2DEvent.Get(_DownTrigger).Event_TriggerExit2D += (go, other) =>
		{
			// Exit fades the button out and disables its collider, so it can't be clicked from a
			// distance.
			if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonDownCo.enabled = false;
				m_ButtonDownScale.enabled = false;
				TweenAlpha.Begin(_ButtonDown, 0.2f, 0);
			}
		};

		//The trigger event of trigger up
		Collider2DEvent.Get(_UpTrigger).Event_TriggerStay2D += (go, other) =>
		{
			if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonUpCo.enabled = true;
				m_ButtonUpScale.enabled = true;
				TweenAlpha.Begin(_ButtonUp, 0.2f, 1);
			}
		};
		Collider2DEvent.Get(_UpTrigger).Event_TriggerExit2D += (go, other) =>
		{
			if (other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonUpCo.enabled = false;
				m_ButtonUpScale.enabled = false;
				TweenAlpha.Begin(_ButtonUp, 0.2f, 0);
			}
		};

		//The trigger event of leaves
		Collider2DEvent.Get(_LeavesTriggerLeft).Event_TriggerEnter2D += (go, other) =>
		{
			// Within this trigger, leaves are shown when m_isHide is true and hidden otherwise.
			// The right trigger below does the opposite.
			if (other.tag == "Leaves")
			{
				if (m_isHide)
				{
					other.GetComponent<SpriteRenderer>().enabled = true;
				}
				else
				{
					other.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		};

		Collider2DEvent.Get(_LeavesTriggerRight).Event_TriggerEnter2D += (go, other) =>
		{
			if (other.tag == "Leaves")
			{
				if (m_isHide)
				{
					other.GetComponent<SpriteRenderer>().enabled = false;
				}
				else
				{
					other.GetComponent<SpriteRenderer>().enabled = true;
				}
			}
		};

		Collider2DEvent.Get(_ButtonUp).Event_TriggerStay2D += (go, other) =>
		{
			// Starts a ride when the dragged player is released over the button (state DragEnd)
			// and isn't disabled. Switching to SystemControl right away also blocks clicks until
			// the ride ends.
			if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
			{
				m_OpenPassiveTrigger = false;
				m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
				StartCoroutine(IE_PlayerLoading(true));
			}
		};

		Collider2DEvent.Get(_ButtonDown).Event_TriggerStay2D += (go, other) =>
		{
			if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
			{
				m_OpenPassiveTrigger = false;
				m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
				StartCoroutine(IE_PlayerLoading(false));
			}
		};

		UIEventListener.Get(_ButtonDown).onClick += delegate(GameObject go)
		{
			// Clicks are ignored during a ride. They are also ignored unless the player is
			// standing or walking, so a click in the middle of a jump or drag does nothing.
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
				return;

			if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickDownButtonEvent();
				App.MgrAudio.Play("touch_blinking");
			}
		};
		UIEventListener.Get(_ButtonUp).onClick += delegate(GameObject go)
		{
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
				return;

			if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickUpButtonEvent();
				App.MgrAudio.Play("touch_blinking");
			}
		};
	}

	private void Init()
	{
		// Caches components and sets the starting layout. The down button stays active but
		// unclickable until its trigger fades it in, and the up button is deactivated. Rides swap
		// which button is active.
		m_ButtonDownCo = _ButtonDown.GetComponent<Collider2D>();
		m_ButtonDownScale = _ButtonDown.GetComponent<TweenScale>();
		m_ButtonUpCo = _ButtonUp.GetComponent<Collider2D>();
		m_ButtonUpScale = _ButtonUp.GetComponent<TweenScale>();

		// Needs exactly one object tagged Player in the scene. Its Player_Controller is driven
		// directly for the rest of the elevator's life.
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();

		m_SceneKuytDragonAni = _SceneKuytDragon.GetComponent<Animator>();

		m_ButtonDownCo.enabled = false;
		m_ButtonDownScale.enabled = false;
		_ButtonUp.SetActive(false);

		App.MgrTool.RandomMethod(_SceneKuytDragon, delegate()
		{
			m_SceneKuytDragonAni.Play("Elevator_DragonIdle");
		}, 2, 4);
	}

	void FixedUpdate()
	{
		// While walking, this forces Walk on every step so the controller keeps moving the player
		// in the _Left/_Right direction chosen by the click handler. On arrival it runs the same
		// sequence as the immediate-arrival branch in that handler.
		if (m_Open)
		{
			m_PlayerControl._State = Player_Controller.State.Walk;
			if (m_isUp)
			{
				float dis = Vector3.Distance(m_Player.transform.position, _UpTr.position);
				if (Mathf.Abs(dis) < m_MinDis)
				{
					m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");

					// Snaps the player onto the spot exactly, so the ride starts from a fixed pose
					// whatever the overshoot.
					m_Player.transform.position = _UpTr.position;
					m_Player.transform.localRotation = _UpTr.localRotation;

					m_CameraFollow._IsFollow = false;
					// Frames the elevator at z -20. The coroutines later return the camera to the
					// player at z -10 before following resumes.
					Vector3 vec = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -20);
					TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, vec);

					// The prefab is placed on the right pedal at local (0, 0.41, 0). The callback
					// deactivates the player and swaps the active button. Here the up route
					// activates the down button, and then IE_UpEnter runs the descent.
					App.MgrPrefab.Create(_PedalRight, "PlayerJumpLift Load", delegate(GameObject player)
					{
						m_LoadPlayerJump = player;
						m_LoadPlayerJump.transform.localPosition = new Vector3(0, 0.41f, 0);
						m_LoadPlayerJump.transform.localScale = new Vector3(1, 1, 1);
						m_LoadPlayerJumpAni = m_LoadPlayerJump.transform.GetChild(0).GetComponent<Animator>();
						m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownEnter");
						App.MgrAudio.MultPlay("jump_land");
						m_Player.SetActive(false);

						_ButtonUp.SetActive(false);
						_ButtonDown.SetActive(true);
						StartCoroutine(IE_UpEnter());
					}, PrefabFrom.Auto);

					// Cleared in the same step as arrival, so the prefab is requested only once
					// per ride.
					m_Open = false;
				}
			}
			else
			{
				if (m_isLeft)
				{
					float dis = Vector3.Distance(m_Player.transform.position, _DownLeftTr.position);
					if (Mathf.Abs(dis) < m_MinDis)
					{
						m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
						m_PlayerControl._State = Player_Controller.State.Stop;
						m_PlayerControl._PlayerAnimator.Play("Idle");

						m_Player.transform.position = _DownLeftTr.position;
						m_Player.transform.localRotation = _DownLeftTr.localRotation;

						m_CameraFollow._IsFollow = false;
						Vector3 vec = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -20);
						TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, vec);

						App.MgrPrefab.Create(_PedalRight, "PlayerJumpLift Load", delegate(GameObject player)
						{
							m_LoadPlayerJump = player;
							m_LoadPlayerJump.transform.localPosition = new Vector3(0, 0.41f, 0);
							// Mirrored on x so the jump animation faces the other way when
							// boarding from the left spot.
							m_LoadPlayerJump.transform.localScale = new Vector3(-1, 1, 1);
							m_LoadPlayerJumpAni = m_LoadPlayerJump.transform.GetChild(0).GetComponent<Animator>();
							m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownEnter");
							App.MgrAudio.MultPlay("jump_land");
							m_Player.SetActive(false);

							_ButtonUp.SetActive(true);
							_ButtonDown.SetActive(false);
							StartCoroutine(IE_DownEnter());
						}, PrefabFrom.Auto);

						m_isLeft = false;
						m_Open = false;
					}
				}
				if (m_isRight)
				{
					float dis = Vector3.Distance(m_Player.transform.position, _DownRightTr.position);
					if (Mathf.Abs(dis) < m_MinDis)
					{
						m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
						m_PlayerControl._State = Player_Controller.State.Stop;
						m_PlayerControl._PlayerAnimator.Play("Idle");

						m_Player.transform.position = _DownRightTr.position;
						m_Player.transform.localRotation = _DownRightTr.localRotation;

						m_CameraFollow._IsFollow = false;
						Vector3 vec = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -20);
						TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, vec);

						App.MgrPrefab.Create(_PedalRight, "PlayerJumpLift Load", delegate(GameObject player)
						{
							m_LoadPlayerJump = player;
							m_LoadPlayerJump.transform.localPosition = new Vector3(0, 0.41f, 0);
							m_LoadPlayerJump.transform.localScale = new Vector3(1, 1, 1);
							m_LoadPlayerJumpAni = m_LoadPlayerJump.transform.GetChild(0).GetComponent<Animator>();
							m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownEnter");
							App.MgrAudio.MultPlay("jump_land");
							m_Player.SetActive(false);

							_ButtonUp.SetActive(true);
							_ButtonDown.SetActive(false);
							StartCoroutine(IE_DownEnter());
						}, PrefabFrom.Auto);

						m_isRight = false;
						m_Open = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides the button and takes control first. It then either boards at once if already within
	/// m_MinDis of _UpTr, or sets a direction and m_Open so that FixedUpdate finishes the approach.
	/// </summary>
	private void OnClickUpButtonEvent()
	{
		m_isUp = true;
		m_ButtonUpCo.enabled = false;
		m_ButtonUpScale.enabled = false;
		TweenAlpha.Begin(_ButtonUp, 0.2f, 0);
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

		float dis = Vector3.Distance(m_Player.transform.position, _UpTr.position);
		if (Mathf.Abs(dis) < m_MinDis)
		{
			m_PlayerControl._IdleState = Player_Controller.IdleState.LandIdle;
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");

			m_Player.transform.position = _UpTr.position;
			m_Player.transform.localRotation = _UpTr.localRotation;

			m_CameraFollow._IsFollow = false;
			Vector3 vec = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -20);
			TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, vec);

			App.MgrPrefab.Create(_PedalRight, "PlayerJumpLift Load", delegate(GameObject player)
			{
				m_LoadPlayerJump = player;
				m_LoadPlayerJump.transform.localPosition = new Vector3(0, 0.41f, 0);
				m_LoadPlayerJump.transform.localScale = new Vector3(1, 1, 1);
				m_LoadPlayerJumpAni = m_LoadPlayerJump.transform.GetChild(0).GetComponent<Animator>();
				m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownEnter");
				App.MgrAudio.MultPlay("jump_land");
				m_Player.SetActive(false);

				_ButtonUp.SetActive(false);
				_ButtonDown.SetActive(true);
				StartCoroutine(IE_UpEnter());
			}, PrefabFrom.Auto);
		}
		else
		{
			// Past the boarding spot on the right, walk left; otherwise walk right.
			if (m_Player.transform.position.x > _UpTr.position.x)
			{
				m_PlayerControl._Left = true;
				m_PlayerControl._Right = false;
			}
			else
			{
				m_PlayerControl._Right = true;
				m_PlayerControl._Left = false;
			}

			m_Open = true;
		}
	}

	/// <summary>
	/// Chooses the nearer of the two lower spots; a tie goes to the right. For example, disLeft 3
	/// and disRight 5 choose left, and the player walks because 3 is not under 0.2. The flag set
	/// here selects which branch FixedUpdate watches.
	/// </summary>
	private void OnClickDownButtonEvent()
	{
		m_isUp = false;
		m_ButtonDownCo.enabled = false;
		m_ButtonDownScale.enabled = false;
		TweenAlpha.Begin(_ButtonDown, 0.2f, 0);
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

		float disLeft = Vector3.Distance(m_Player.transform.position, _DownLeftTr.position);
		float disRight = Vector3.Distance(m_Player.transform.position, _DownRightTr.position);
		if (Mathf.Abs(disLeft) < Mathf.Abs(disRight))
		{
			m_isLeft = true;
			if (Mathf.Abs(disLeft) < m_MinDis)
			{
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");

				m_Player.transform.position = _DownLeftTr.position;
				m_Player.transform.localRotation = _DownLeftTr.localRotation;

				m_CameraFollow._IsFollow = false;
				Vector3 vec = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -20);
				TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, vec);

				App.MgrPrefab.Create(_PedalRight, "PlayerJumpLift Load", delegate(GameObject player)
				{
					m_LoadPlayerJump = player;
					m_LoadPlayerJump.transform.localPosition = new Vector3(0, 0.41f, 0);
					// Mirrored on x, matching the left-spot branch in FixedUpdate.
					m_LoadPlayerJump.transform.localScale = new Vector3(-1, 1, 1);
					m_LoadPlayerJumpAni = m_LoadPlayerJump.transform.GetChild(0).GetComponent<Animator>();
					m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownEnter");
					App.MgrAudio.MultPlay("jump_land");
					m_Player.SetActive(false);

					_ButtonUp.SetActive(true);
					_ButtonDown.SetActive(false);
					StartCoroutine(IE_DownEnter());
				}, PrefabFrom.Auto);
			}
			else
			{
				if (m_Player.transform.position.x > _DownLeftTr.position.x)
				{
					m_PlayerControl._Left = true;
					m_PlayerControl._Right = false;
				}
				else
				{
					m_PlayerControl._Right = true;
					m_PlayerControl._Left = false;
				}

				m_Open = true;
			}
		}
		else
		{
			m_isRight = true;
			if (Mathf.Abs(disRight) < m_MinDis)
			{
				m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");

				m_Player.transform.position = _DownRightTr.position;
				m_Player.transform.localRotation = _DownRightTr.localRotation;

				m_CameraFollow._IsFollow = false;
				Vector3 vec = new Vector3(_CameraTr.position.x, _CameraTr.position.y, -20);
				TweenPosition.Begin(m_CameraFollow.gameObject, 0.8f, vec);

				App.MgrPrefab.Create(_PedalRight, "PlayerJumpLift Load", delegate(GameObject player)
				{
					m_LoadPlayerJump = player;
					m_LoadPlayerJump.transform.localPosition = new Vector3(0, 0.41f, 0);
					m_LoadPlayerJump.transform.localScale = new Vector3(1, 1, 1);
					m_LoadPlayerJumpAni = m_LoadPlayerJump.transform.GetChild(0).GetComponent<Animator>();
					m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownEnter");
					App.MgrAudio.MultPlay("jump_land");
					m_Player.SetActive(false);

					_ButtonUp.SetActive(true);
					_ButtonDown.SetActive(false);
					StartCoroutine(IE_DownEnter());
				}, PrefabFrom.Auto);
			}
			else
			{				
				if (m_Player.transform.position.x > _DownRightTr.position.x)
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
	/// The one-second wait lets the jump-in clip play before the dragon appears. The loaded dragon
	/// must exist before IE_UpEnter later uses m_LoadDragonAni and m_LoadKuytDragon.
	/// </summary>
	private IEnumerator IE_DownEnter()
	{
		yield return new WaitForSeconds(1);
		App.MgrPrefab.Create(_SceneKuytDragonParent, "KuytDragon Load", delegate(GameObject kuytDragon)
		{
			m_LoadKuytDragon = kuytDragon;
			m_LoadKuytDragon.transform.localPosition = _SceneKuytDragon.transform.localPosition;
			m_LoadDragonAni = m_LoadKuytDragon.GetComponent<Animator>();
			m_LoadDragonAni.Play("Elevator_DragonBefore");
			App.MgrAudio.MultPlay("jump_land");
			_SceneKuytDragon.SetActive(false);
			StartCoroutine(IE_LiftUp());
		}, PrefabFrom.Auto);
	}

	/// <summary>
	/// Ascent timeline: wait 1s, start the lift tweens, wait _MoveTime, play the jump-out clip,
	/// then wait 1s. After that the player is restored at _UpTr, and the camera tweens back over 1s
	/// before control returns. With _MoveTime 1, that is about 4s after the loaded dragon appears.
	/// </summary>
	private IEnumerator IE_LiftUp()
	{
		yield return new WaitForSeconds(1);
		LiftUp();
		m_State = KuytDragonState.Idle;
		App.MgrTool.RandomMethod(m_LoadKuytDragon, delegate()
		{
			if (m_State == KuytDragonState.Idle)
			{
				m_LoadDragonAni.Play("Elevator_DragonIdle Load");
			}
		}, 2, 4);

		yield return new WaitForSeconds(_MoveTime);
		// Flips the loaded jump to face left before it exits.
		m_LoadPlayerJump.transform.localScale = new Vector3(-1, 1, 1);
		m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownExit");
		App.MgrAudio.MultPlay("jump_land");
		yield return new WaitForSeconds(1);
		m_Player.transform.position = _UpTr.position;
		m_Player.transform.localScale = new Vector3(1, 1, 1);
		m_Player.SetActive(true);
		App.MgrPrefab.Unload(m_LoadPlayerJump, 0f);

		Vector3 vec = new Vector3(_UpTr.position.x, _UpTr.position.y, -10);
		TweenPosition.Begin(m_CameraFollow.gameObject, 1, vec);

		yield return new WaitForSeconds(1);
		// Re-enabling follow, the drop trigger and player control only after the camera tween ends
		// keeps a new ride from starting mid-transition.
		m_CameraFollow._IsFollow = true;
		m_OpenPassiveTrigger = true;
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
	}

	/// <summary>
	/// Descent timeline: wait 1s, run LiftDown, and set Jump so the loaded dragon's idle clip
	/// stops. Wait _MoveTime, play the dragon's exit clip, and after 1s swap back to the scene
	/// dragon. Then play the jump-out clip, and after another 1s restore the player at _DownLeftTr
	/// facing left.
	/// </summary>
	private IEnumerator IE_UpEnter()
	{
		yield return new WaitForSeconds(1);
		LiftDown();
		m_State = KuytDragonState.Jump;
		yield return new WaitForSeconds(_MoveTime);
		m_LoadDragonAni.Play("Elevator_DragonAfter");
		App.MgrAudio.MultPlay("jump_land");

		yield return new WaitForSeconds(1);
		_SceneKuytDragon.SetActive(true);
		App.MgrPrefab.Unload(m_LoadKuytDragon, 0f);
		m_LoadPlayerJumpAni.Play("Elevator_PlayerJumpDownExit");
		App.MgrAudio.MultPlay("jump_land");

		yield return new WaitForSeconds(1);
		m_Player.transform.position = _DownLeftTr.position;
		m_Player.transform.localScale = new Vector3(-1, 1, 1);
		m_Player.SetActive(true);
		App.MgrPrefab.Unload(m_LoadPlayerJump, 0f);

		Vector3 vec = new Vector3(_DownLeftTr.position.x, _DownLeftTr.position.y, -10);
		TweenPosition.Begin(m_CameraFollow.gameObject, 1, vec);

		yield return new WaitForSeconds(1);
		m_CameraFollow._IsFollow = true;
		m_OpenPassiveTrigger = true;
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
	}

	/// <summary>
	/// Positions are local, because the last argument is false. The left pedal drops to y 1.8 while
	/// the right pedal, carrying the player, rises to y 10.17. The ropes are scaled to match.
	/// </summary>
	private void LiftUp()
	{
		m_isHide = true;
		m_SimulateRopEvent.LiftUp();
		App.MgrAudio.MultPlay("rope_loop");
		TweenPosition.Begin(_PedalLeft, _MoveTime, new Vector3(34.527f, 1.8f, 0f), false);
		TweenPosition.Begin(_PedalRight, _MoveTime, new Vector3(39.722f, 10.17f, 0f), false);
		TweenScale.Begin(_RopeLeft, _MoveTime, new Vector3(1, 55f, 1));
		TweenScale.Begin(_RopeRight, _MoveTime, new Vector3(1, 19f, 1));
	}

	/// <summary>
	/// Mirrors LiftUp: the left pedal rises to y 13.1, the right drops to y -1.3, and the rope
	/// scales swap.
	/// </summary>
	private void LiftDown()
	{
		m_isHide = false;
		m_SimulateRopEvent.LiftDown();
		App.MgrAudio.MultPlay("rope_loop");
		TweenPosition.Begin(_PedalLeft, _MoveTime, new Vector3(34.527f, 13.1f, 0f), false);
		TweenPosition.Begin(_PedalRight, _MoveTime, new Vector3(39.722f, -1.3f, 0f), false);
		TweenScale.Begin(_RopeLeft, _MoveTime, new Vector3(1, 19f, 1));
		TweenScale.Begin(_RopeRight, _MoveTime, new Vector3(1, 55.5f, 1));
	}

	/// <summary>
	/// Waits one second after the drop, then runs the same handler as a click. It skips the click's
	/// Stop/Walk state check.
	/// </summary>
	private IEnumerator IE_PlayerLoading(bool up)
	{
		yield return new WaitForSeconds(1);

		if (up)
		{
			OnClickUpButtonEvent();
		}
		else
		{
			OnClickDownButtonEvent();
		}
	}
}
