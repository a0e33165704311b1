/*
 * Runs a scripted mushroom-eating sequence. When _Visible becomes invisible, the mushroom loop
 * restarts and _Button is shown; standing in _Trigger fades the button in. A tap or a drag-release
 * onto it hands control to the script. OnClickButtonEvent picks the nearer of _LoadParentLeft and
 * _LoadParentRight, then either eats at once or sets a walk direction that FixedUpdate follows
 * until within m_MinDis. Eating loads an animation prefab under that parent and hides the player.
 * IE_CreatAni plays the mushroom's reaction, then restores the player and returns control.
 */
using UnityEngine;
using System.Collections;

public class Player_EatMushroom : MonoBehaviour {
	/// <summary>
	/// 借此控制开启吃蘑菇事件的发动
	/// </summary>
	public GameObject _Button;
	public GameObject _Trigger;

	public GameObject _Visible;

	public Transform _LoadParentLeft;
	public Transform _LoadParentRight;
	public Animator _SmallMushroomAni;

	private GameObject m_Player;
	private GameObject m_LoadEatMushroom;
	private Animator m_LoadEatMushroomAni;
	private Player_Controller m_PlayerControl;
	private Collider2D m_ButtonCo;
	private TweenScale m_ButtonScale;

	/// <summary>
	/// m_Open marks a walk in progress, and m_Left or m_Right says which spot FixedUpdate measures
	/// against. Both are cleared on arrival.
	/// </summary>
	private bool m_Open;
	private bool m_Left;
	private bool m_Right;

	/// <summary>
	/// Lets the every-step Stay callback start only one IE_PlayerLoading, until IE_CreatAni resets
	/// it.
	/// </summary>
	private bool m_OpenPassiveTrigger = true;
	private float m_MinDis = 0.2f;

	#region MONOBEHAVIOR METHODS
	void Start() {
		Init();

		// Reactivates the button that IE_CreatAni deactivated, so the sequence can run again after
		// _Visible goes out of view.
		VisibleEvent.Get(_Visible).Event_BecameInvisible += delegate() {
			_SmallMushroomAni.Play("Mushroom_Loop");

			_Button.SetActive(true);
		};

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

		// Drag path: once the dragged player is released (DragEnd) over the button, the tap logic
		// runs after a 1 s delay.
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
	/// Forces Walk each step while m_Open is set. On arrival the player is snapped to the spot,
	/// with x scale 1 at the left spot and -1 at the right.
	/// </summary>
	void FixedUpdate() {
		if (m_Open) {
			m_PlayerControl._State = Player_Controller.State.Walk;

			if (m_Left) {
				float dis = Vector3.Distance(m_Player.transform.position, _LoadParentLeft.position);
				if (Mathf.Abs(dis) < m_MinDis) {
					m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _LoadParentLeft.position;
					m_Player.transform.localScale = new Vector3(1, 1, 1);

					// The player is hidden only inside the load callback. The bool given to
					// IE_CreatAni selects the mushroom's left or right clip.
					App.MgrPrefab.Create(_LoadParentLeft.gameObject, "Player_EatMushroom Load", delegate(GameObject eatMushroom) {
						m_LoadEatMushroom = eatMushroom;
						m_LoadEatMushroom.transform.localPosition = new Vector3(0, 0, 0);
						m_LoadEatMushroom.transform.localScale = new Vector3(1, 1, 1);
						m_LoadEatMushroomAni = m_LoadEatMushroom.GetComponent<Animator>();
						m_LoadEatMushroomAni.Play("Player_EatMushroom");

						m_Player.SetActive(false);
						
						StartCoroutine(IE_CreatAni(true));
					}, PrefabFrom.Auto);

					// Clearing both flags in this step stops later steps from requesting a second
					// load.
					m_Left = false;
					m_Open = false;
				}
			}
			if (m_Right) {
				float dis = Vector3.Distance(m_Player.transform.position, _LoadParentRight.position);
				if (Mathf.Abs(dis) < m_MinDis) {
					m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _LoadParentRight.position;
					m_Player.transform.localScale = new Vector3(-1, 1, 1);
					
					App.MgrPrefab.Create(_LoadParentRight.gameObject, "Player_EatMushroom Load", delegate(GameObject eatMushroom) {
						m_LoadEatMushroom = eatMushroom;
						m_LoadEatMushroom.transform.localPosition = new Vector3(0, 0, 0);
						m_LoadEatMushroom.transform.localScale = new Vector3(1, 1, 1);
						m_LoadEatMushroomAni = m_LoadEatMushroom.GetComponent<Animator>();
						m_LoadEatMushroomAni.Play("Player_EatMushroom");

						m_Player.SetActive(false);
						
						StartCoroutine(IE_CreatAni(false));
					}, PrefabFrom.Auto);

					m_Right = false;
					m_Open = false;
				}
			}
		}
	}
	#endregion MONOBEHAVIOR METHODS

	#region PRIVATE METHODS
	/// <summary>
	/// Needs an object tagged Player. The button stays non-interactive until the trigger's Stay
	/// callback enables it.
	/// </summary>
	private void Init() {
		m_ButtonCo = _Button.GetComponent<Collider2D>();
		m_ButtonScale = _Button.GetComponent<TweenScale>();
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();

		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
	}
	
	/// <summary>
	/// The nearer spot wins, and a tie goes right: a distance of 1.0 to the left spot and 2.5 to
	/// the right picks left. A player whose x is greater than the spot's x walks left.
	/// </summary>
	private void OnClickButtonEvent() {
		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		TweenAlpha.Begin(_Button, 0.2f, 0);

		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
		
		float dis = Vector3.Distance(m_Player.transform.position, _LoadParentLeft.position);
		float dis1 = Vector3.Distance(m_Player.transform.position, _LoadParentRight.position);
		
		if (Mathf.Abs(dis) < Mathf.Abs(dis1)) {  // 在左边
			m_Left = true;
			
			if (Mathf.Abs(dis) < m_MinDis) {
				m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _LoadParentLeft.position;
				m_Player.transform.localScale = new Vector3(1, 1, 1);

				// Arrival is handled right here. m_Left is cleared and m_Open stays false, so
				// FixedUpdate does nothing.
				m_Left = false;

				App.MgrPrefab.Create(_LoadParentLeft.gameObject, "Player_EatMushroom Load", delegate(GameObject eatMushroom) {
					m_LoadEatMushroom = eatMushroom;
					m_LoadEatMushroom.transform.localPosition = new Vector3(0, 0, 0);
					m_LoadEatMushroom.transform.localScale = new Vector3(1, 1, 1);
					m_LoadEatMushroomAni = m_LoadEatMushroom.GetComponent<Animator>();
					m_LoadEatMushroomAni.Play("Player_EatMushroom");
					
					m_Player.SetActive(false);
					StartCoroutine(IE_CreatAni(true));
				}, PrefabFrom.Auto);
			} else {
				if (m_Player.transform.position.x > _LoadParentLeft.position.x) {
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
		else {  // 在右边
			m_Right = true;
			
			if (Mathf.Abs(dis1) < m_MinDis) {
				m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _LoadParentRight.position;
				m_Player.transform.localScale = new Vector3(-1, 1, 1);

				m_Right = false;
				
				App.MgrPrefab.Create(_LoadParentRight.gameObject, "Player_EatMushroom Load", delegate(GameObject eatMushroom) {
					m_LoadEatMushroom = eatMushroom;
					m_LoadEatMushroom.transform.localPosition = new Vector3(0, 0, 0);
					m_LoadEatMushroom.transform.localScale = new Vector3(1, 1, 1);
					m_LoadEatMushroomAni = m_LoadEatMushroom.GetComponent<Animator>();
					m_LoadEatMushroomAni.Play("Player_EatMushroom");

					m_Player.SetActive(false);
					StartCoroutine(IE_CreatAni(false));
				}, PrefabFrom.Auto);
			} else {
				if (m_Player.transform.position.x > _LoadParentRight.position.x) {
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
	}

	/// <summary>
	/// Waits 0.5 s before the reaction clip and 4.1 s more before restoring the player. The button
	/// stays inactive until _Visible next becomes invisible.
	/// </summary>
	private IEnumerator IE_CreatAni(bool left) {
		yield return new WaitForSeconds(0.5f);

		if (left) {
			_SmallMushroomAni.Play("EatedMushroom_Left");
		}
		else {
			_SmallMushroomAni.Play("EatedMushroom_Right");
		}

		yield return new WaitForSeconds(4.1f);

		_Button.SetActive(false);

		m_Player.SetActive(true);
		App.MgrPrefab.Unload(m_LoadEatMushroom, 0);

		m_OpenPassiveTrigger = true;
		
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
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
