/*
 * Lets the player board a digger, drive it left and right by holding either half of the screen,
 * push stones into a collecting trigger, and then get off. While the player's foot is inside
 * _Trigger, _Button fades in. A click on it, or dropping the dragged player onto it, calls
 * OnClickButtonEvent. That call either snaps the player to _OriginTr at once or sets m_Open, so
 * FixedUpdate walks the player there; IE_JumpUpDigger then hides the player, moves the camera and
 * sets _CanControl. Collecting every stone runs IE_HappyJumpDown, the back button runs
 * IE_JumpDown, and once _Visible leaves view with every stone in, RestStone restores the saved
 * layout.
 */
using UnityEngine;
using System.Collections;

public class DiggerControl : MonoBehaviour {

	/// <summary>
	/// Each value maps to one clip on the jump-digger Animator, played by the _State setter.
	/// </summary>
	public enum PlayerState
	{
		Empty,
		JumpUp,
		Idle,
		Drive,
		JumpDown,
		HappyAndJumpDown,
	}

	private PlayerState m_State;
	/// <summary>
	/// Plays a clip only when the value changes, so FixedUpdate can assign Drive every step without
	/// restarting it. Entering Idle or Drive also moves the engine volume one step toward its
	/// bound.
	/// </summary>
	public PlayerState _State {
		set {
			if (value != m_State)
			{
				switch (value) {
				case PlayerState.Empty:
					m_JumpDiggerAni.Play ("Empty");
					break;
				case PlayerState.JumpUp:
					m_JumpDiggerAni.Play ("JumpUpDigger");
					break;
				case PlayerState.Idle:
					m_JumpDiggerAni.Play ("DiggerIdle");
					SlowDown();
					break;
				case PlayerState.Drive:
					m_JumpDiggerAni.Play ("DiggerDrive");
					AddVolume();
					break;
				case PlayerState.JumpDown:
					m_JumpDiggerAni.Play ("JumpDownDigger");
					break;
				case PlayerState.HappyAndJumpDown:
					m_JumpDiggerAni.Play ("HappyJumpDownDigger");
					break;
				}
				m_State = value;
			}
		}
		get {return m_State;}
	}



	/// <summary>
	/// Scaled by 100 at the push, so a Stone entering _TriggerAddForce gets a force of (-500, 0).
	/// </summary>
	private float m_Force = 5f;
	/// <summary>
	/// World units per second. With a 0.02 s physics step the digger moves 0.04 units per
	/// FixedUpdate.
	/// </summary>
	private float m_Speed = 2f;
	private bool m_IsArmRotate = true;




	public GameObject _Trigger,_TriggerAddForce,_TriggerFixedAngle,_TriggerCollectStone;
	public GameObject _Button;
	public Transform _CameraTr;
	public GameObject _JumpDigger;
	public GameObject _Arm01,_Arm02,_Arm03;
	public GameObject _Top,_Visible;
	public Transform _OriginTr,_LeftTr,_RightTr,_Transform;
	public Animator _CaterpillarAni;

	/// <summary>
	/// Stones whose start pose is saved in Init and restored by RestStone; their count is the
	/// number needed to finish.
	/// </summary>
	public Transform[] _StoneTr;

	public bool _CanControl,_Rest;

	private SpriteRenderer m_PlayerJumpSp;
	private Animator m_JumpDiggerAni;
	private Collider2D m_ButtonCo,m_BackButtonCo;
	private TweenScale m_ButtonScale;
	private GameObject m_Player,m_BackButton;
	private Player_Controller m_PlayerControl;
	private CameraFollow m_CameraFollow;
	private Vector3[] m_StoneTrs;
	private Quaternion[] m_StoneRot;
	private Vector3 m_DiggerOriginPos;


	/// <summary>
	/// m_StoneIndex counts Stone entries into _TriggerCollectStone. m_EnterStoneIndex is 0 outside
	/// an EnterStone, 1 inside it, and 2 inside it with the extra arm tilt applied.
	/// </summary>
	private int m_StoneNumber,m_StoneIndex,m_EnterStoneIndex;
	/// <summary>
	/// m_Open means the player is walking to _OriginTr; m_Left and m_Right mean that screen half is
	/// held; m_IsLeft means the arm is currently lowered.
	/// </summary>
	private bool m_Open,m_StartMove,m_Left,m_Right,m_IsLeft;
	/// <summary>
	/// Degrees about z, added when the arm is lowered and subtracted when it is lifted.
	/// </summary>
	private float m_Arm01angle = 2f, m_Arm02angle = 5f, m_Arm03angle = 10f;
	/// <summary>
	/// Stops a drag-release on the button from starting IE_PlayerLoading again; the jump-down
	/// coroutines and RestStone set it back to true.
	/// </summary>
	private bool m_OpenPassiveTrigger = true;


	private bool m_EnterStone,m_isBack;

	/// <summary>
	/// Distance from _OriginTr within which the player is snapped there and boards.
	/// </summary>
	private float m_MinDis = 0.2f;


	/// <summary>
	/// Ramped by one physics step per call and kept between 0.4 and 1. From 0.4, reaching 1 takes
	/// 30 Drive steps of 0.02 s, which is 0.6 s.
	/// </summary>
	private float m_Volume = 0.4f;
	private float m_CurrentVolume = 0.4f;

	// Use this for initialization
	void Start () {

		Init ();


		// The reset only arms once every stone is collected. FixedUpdate acts on _Rest at its next
		// step.
		VisibleEvent.Get (_Visible).Event_BecameInvisible += 
			delegate() {

			if(m_StoneIndex >= m_StoneNumber){
				_Rest = true;
			}

		};



		Collider2DEvent.Get (_TriggerAddForce).Event_TriggerEnter2D +=
			delegate(GameObject go, Collider2D other) {
			// Pushing needs _CanControl, so stones are not shoved while nobody is driving.
			if(other.tag == "Stone" && _CanControl){
				other.rigidbody2D.AddForce(-Vector2.right * m_Force * 100);
				App.MgrAudio.MultPlay("rocks_hit",1f,1f);
			}
			if(other.tag == "EnterStone" && _CanControl){
				// m_EnterStoneIndex pairs each enter with one exit (2 when the entry tilted the
				// arm), so the arm tilt (-4,8,-2) applied on entry is undone exactly once by
				// (4,-8,2) on exit.
				if(m_EnterStoneIndex == 0){
					if(m_Left){
						RotateArm(-4f,8f,-2f);
					}
					m_EnterStone = true;
					m_EnterStoneIndex = m_Left ? 2 : 1;
				}
			}
		};

		Collider2DEvent.Get (_TriggerAddForce).Event_TriggerExit2D +=
			delegate(GameObject go, Collider2D other) {
				
			if(other.tag == "EnterStone" && _CanControl){
					if(m_EnterStoneIndex > 0){
					if(m_EnterStoneIndex == 2){
						RotateArm(4f,-8f,2f);
					}
					m_EnterStone = false;
					m_EnterStoneIndex = 0;
				}
			}
		};




		// RestStone leaves stones with fixedAngle set, so they stay upright until this trigger
		// first touches them; after that they can tumble.
		Collider2DEvent.Get (_TriggerFixedAngle).Event_TriggerStay2D +=
			delegate(GameObject go, Collider2D other) {
			if(other.tag == "Stone" && _CanControl){
				if(other.rigidbody2D.fixedAngle){
					other.rigidbody2D.fixedAngle = false;
				}
			}
		};



		Collider2DEvent.Get (_TriggerCollectStone).Event_TriggerEnter2D +=
			delegate(GameObject go, Collider2D other) {
			// Stones are counted whether or not anyone is driving, but finishing also needs
			// _CanControl. Clearing it keeps the finish block from running twice.
			if(other.tag == "Stone"){
				m_StoneIndex ++;
			}


			// With three stones, the third entry makes 3 == 3. The digger idles, the button and
			// back button hide, and the happy jump-down runs.
			if(m_StoneIndex == m_StoneNumber && _CanControl){
				_CanControl = false;
				_State = PlayerState.Idle;
				_Button.SetActive(false);
				m_BackButtonCo.enabled = false;
				TweenScale.Begin(m_BackButton,0.3f,new Vector3(0f,0f,0f));
				StartCoroutine(IE_HappyJumpDown());
				m_isBack = false;

			}


			// The first collected stone reveals the back button. IE_JumpUpDigger does the same
			// when the player re-boards with at least one stone in.
			if(_CanControl){
				if(m_StoneIndex == 1){
					m_isBack = true;
					m_BackButtonCo.enabled = true;

					TweenScale.Begin(m_BackButton,0.3f,new Vector3(1f,1f,1f));
					App.MgrTool.TweenShake(m_BackButton,0.3f);

					m_isBack = true;
				}
			}
		};


		Collider2DEvent.Get (_Trigger).Event_TriggerStay2D +=
			delegate(GameObject go, Collider2D other) {
			// The button is shown and clickable only while the player's foot is inside _Trigger
			// and the player has control; leaving fades it out and disables its collider.
			if(other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl){
				m_ButtonCo.enabled = true;
				m_ButtonScale.enabled = true;
				TweenAlpha.Begin(_Button,0.2f,1f);
			}
		};

		Collider2DEvent.Get (_Trigger).Event_TriggerExit2D +=
			delegate(GameObject go, Collider2D other) {
			if(other.tag == "Player_Foot" && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl){
				m_ButtonCo.enabled = false;
				m_ButtonScale.enabled = false;
				TweenAlpha.Begin(_Button,0.2f,0f);
			}
		};


		// The tap counts only while m_isBack is set. A lowered arm is lifted first, then
		// IE_JumpDown hands control back to the player.
		UIEventListener.Get (m_BackButton).onClick +=
			delegate(GameObject go) {
			if(m_isBack){

				_CanControl = false;
				m_BackButtonCo.enabled = false;
				App.MgrTool.TweenShake(m_BackButton,0f);
				App.MgrAudio.Play("touch_blinking",false,1f,1f);
				// Lifting the arm is skipped while it touches an EnterStone so that the enter/exit
				// tilt pair stays balanced; the arm then stays down, and so does m_IsLeft.
				if(m_IsArmRotate){
					if(!m_EnterStone){
						if(m_IsLeft){
							//也歸零
							RotateArm(-m_Arm01angle,-m_Arm02angle,-m_Arm03angle);
							//骨董哥骨董歸零聲
							App.MgrAudio.Play("digger_1_up",false,1f,1f);
							if(App.MgrAudio.IsPlaying("digger_1_down")){
								App.MgrAudio.Stop("digger_1_down");
							}
							
						}
						m_IsLeft = false;
					}
				}
				StartCoroutine(IE_JumpDown());		
				m_isBack = false;
			}
		};




		Collider2DEvent.Get (_Button).Event_TriggerStay2D +=
			delegate(GameObject go, Collider2D other) {
			// Dropping the dragged player onto the button boards after one second. The flag and
			// SystemControl stop the stay event from starting the coroutine again.
			if(other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd){
				m_OpenPassiveTrigger = false;
				m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

				StartCoroutine(IE_PlayerLoading());
			}
		};

		UIEventListener.Get(_Button).onClick += 
			delegate(GameObject go) {
			// A click counts only when the player has control and is standing or walking.
			if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl){
				if(m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk){
					OnClickButtonEvent();
					App.MgrAudio.Play("touch_blinking",false,1f,1f);
				}
			}
		};
	

	}

	/// <summary>
	/// Must run before the event hookups in Start, because they use m_BackButton and
	/// m_PlayerControl. GameObject.Find only sees active objects, so DiggerBackButton must be
	/// active at start.
	/// </summary>
	void Init(){
		m_PlayerJumpSp = _JumpDigger.GetComponent<SpriteRenderer>();
		m_JumpDiggerAni = _JumpDigger.GetComponent<Animator>();
		m_ButtonCo = _Button.GetComponent<Collider2D>();
		m_BackButton = GameObject.Find("DiggerBackButton");
		m_BackButtonCo = m_BackButton.GetComponent<Collider2D>();
		m_ButtonScale = _Button.GetComponent<TweenScale>();
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();

		// Writes the field directly, so no clip plays and the engine volume is untouched.
		m_State = PlayerState.Empty;
		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		m_BackButtonCo.enabled = false;
		m_PlayerJumpSp.enabled = false;
		m_JumpDiggerAni.enabled = false;
		_CaterpillarAni.enabled = false;


		m_DiggerOriginPos = _Transform.localPosition;

		// Finishing needs exactly this many Stone entries into the collecting trigger.
		m_StoneNumber = _StoneTr.Length;


		m_StoneRot = new Quaternion[_StoneTr.Length];
		m_StoneTrs = new Vector3[_StoneTr.Length];
		
		for(int i=0;i<m_StoneTrs.Length;i++){
			m_StoneTrs[i] = _StoneTr[i].localPosition;
		}

		for(int i=0;i<m_StoneRot.Length;i++){
			m_StoneRot[i] = _StoneTr[i].localRotation;
		}
	}


	void OnFingerDown(FingerDownEvent e){


		// Touches on objects tagged Prop are ignored for driving.
		if(UICamera.currentObject.tag == "Prop"){
			return;
		}



		if(_CanControl){

			// Integer halving: on a 1080-wide screen, x 541 and up drives right and lowers
			// nothing; x 540 and below counts as left. The arm is not moved while touching an
			// EnterStone, so the entry/exit tilt pair stays matched.
			if(e.Position.x > Screen.width/2 ){
				if(m_IsArmRotate && !m_EnterStone){
					if(m_IsLeft){
						RotateArm(-m_Arm01angle,-m_Arm02angle,-m_Arm03angle);
						App.MgrAudio.Play("digger_1_up",false,1f,1f);
						if(App.MgrAudio.IsPlaying("digger_1_down")){
							App.MgrAudio.Stop("digger_1_down");
						}
					}
					m_IsLeft = false;
				}

				m_Right = true;
			}
			if(e.Position.x <=  Screen.width/2){
				if(m_IsArmRotate && !m_EnterStone){
					if(!m_IsLeft){

						RotateArm(m_Arm01angle,m_Arm02angle,m_Arm03angle);
						App.MgrAudio.Play("digger_1_down",false,1f,1f);
						if(App.MgrAudio.IsPlaying("digger_1_up")){
							App.MgrAudio.Stop("digger_1_up");
						}
					}
					m_IsLeft = true;
				}
				m_Left = true;
			}
		}


	}




	void OnFingerUp(FingerUpEvent e){




		if(UICamera.currentObject.tag == "Prop"){
			return;
		}
	

		// Releasing any finger stops both directions; the switch to Idle starts the engine volume
		// falling.
		if(_CanControl){
			m_Right = false;
			m_Left = false;
			_CaterpillarAni.enabled = false;
			_State = PlayerState.Idle;
		}
	}


	void FixedUpdate () {

		// Sets Walk every step while approaching; the walking direction comes from the _Left and
		// _Right flags set in OnClickButtonEvent. Arrival within m_MinDis does the same snap as an
		// immediate click.
		if (m_Open) {
			m_PlayerControl._State = Player_Controller.State.Walk;
			float dis = Vector3.Distance(m_Player.transform.position,_OriginTr.position);
			if(Mathf.Abs(dis) < m_MinDis){
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _OriginTr.position;
				m_Player.transform.localRotation = _OriginTr.localRotation;
				m_Player.transform.localScale = new Vector3(-1,1,1);

				m_PlayerJumpSp.enabled = true;
				m_JumpDiggerAni.enabled = true;
				StartCoroutine(IE_JumpUpDigger());
				m_Open = false;
			}
		}


		if(_CanControl){

			// A limit blocks only the held direction that points past it. Past the left limit,
			// holding left stops the digger, while holding right still moves it back.
			if(_Transform.position.x < _LeftTr.position.x && m_Left){
				m_StartMove = false;
			}else if(_Transform.position.x > _RightTr.position.x && m_Right){
				m_StartMove = false;
			}
			else{
				m_StartMove = true;
			}

			if(m_StartMove){
				if(m_Left){
					if(!_CaterpillarAni.enabled){
						_CaterpillarAni.enabled = true;
					}
					_Transform.Translate(-Vector3.right * m_Speed * Time.deltaTime);
					_State = PlayerState.Drive;
				}

				if(m_Right){
					if(!_CaterpillarAni.enabled){
						_CaterpillarAni.enabled = true;
					}
					_Transform.Translate(Vector3.right * m_Speed * Time.deltaTime);
					_State = PlayerState.Drive;
				}

			}



			// Each physics step moves the volume 0.02 toward 0.4 when idle or toward 1 when
			// driving.
			if(_State == PlayerState.Idle){
				SlowDown();

			}else if(_State == PlayerState.Drive){
				AddVolume();
			}
		}
		else{
			_CaterpillarAni.enabled = false;
		}





		// Runs before the all-collected check below, so the buttons RestStone reactivates are not
		// hidden again in the same step.
		if(_Rest){
			RestStone();
			_Rest = false;
		}


		if(m_StoneIndex == m_StoneNumber){
			_Button.SetActive(false);
			m_BackButton.SetActive(false);
		}
	}


	/// <summary>
	/// Sets the volume on the looping engine sound returned by Play.
	/// </summary>
	void AddVolume(){
		m_Volume += Time.fixedDeltaTime;
		if(m_Volume >= 1.0f){
			m_Volume = 1.0f;
		}
		m_CurrentVolume = Mathf.Clamp(m_Volume,0.4f,1f);
		App.MgrAudio.Play("engine_loop_low",true,1f,1f).volume = m_CurrentVolume;
	}

	void SlowDown(){
		m_Volume -= Time.fixedDeltaTime;
		if(m_Volume <= 0.4f){
			m_Volume = 0.4f;
		}
		m_CurrentVolume = Mathf.Clamp(m_Volume,0.4f,1f);
		App.MgrAudio.Play("engine_loop_low",true,1f,1f).volume = m_CurrentVolume;
	}


	/// <summary>
	/// Hides the button and takes control from the player. If the player is already near the origin
	/// they board now; otherwise they walk toward it. For example, a player at x 3 with the origin
	/// at x 1 is sent left.
	/// </summary>
	void OnClickButtonEvent(){

		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		TweenAlpha.Begin(_Button,0.2f,0f);
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;



		float dis = Vector3.Distance(m_Player.transform.position,_OriginTr.position);
		if(Mathf.Abs(dis) < m_MinDis){
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");
			m_Player.transform.position = _OriginTr.position;
			m_Player.transform.localRotation = _OriginTr.localRotation;
			m_Player.transform.localScale = new Vector3(-1,1,1);
			m_PlayerJumpSp.enabled = true;
			m_JumpDiggerAni.enabled = true;
			StartCoroutine(IE_JumpUpDigger());
		}else{
			if(m_Player.transform.position.x > _OriginTr.position.x){
				m_PlayerControl._Left = true;
				m_PlayerControl._Right = false;
			}else{
				m_PlayerControl._Left = false;
				m_PlayerControl._Right = true;
			}
			m_Open = true;

		}
	}


	/// <summary>
	/// Timeline: after 0.2 s the player hides and the camera pans to _CameraTr over 0.8 s. Control
	/// starts 2 s later, which is 2.2 s after the call.
	/// </summary>
	IEnumerator IE_JumpUpDigger(){
		yield return new WaitForSeconds(0.2f);
		m_Player.SetActive(false);
		_State = PlayerState.JumpUp;

		m_CameraFollow._IsFollow = false;
		Vector3 v3 = new Vector3(_CameraTr.transform.position.x,_CameraTr.transform.position.y,-8.5f);
		TweenPosition.Begin(m_CameraFollow.gameObject,0.8f,v3);

		yield return new WaitForSeconds(2f);

		if(m_StoneIndex >= 1){
			m_BackButtonCo.enabled = true;

			TweenScale.Begin(m_BackButton,0.3f,new Vector3(1f,1f,1f));
			App.MgrTool.TweenShake(m_BackButton,0.3f);

			m_isBack = true;
		}


		_CanControl = true;
		m_CameraFollow._IsFollow = true;
		m_CameraFollow._Target = _CameraTr.transform;
	}


	/// <summary>
	/// Control returns 1.7 s after the call (0.5 + 0.9 + 0.1 + 0.2). The back button shrinks away
	/// first.
	/// </summary>
	IEnumerator IE_JumpDown(){
		yield return new WaitForSeconds(0.5f);


		TweenScale.Begin(m_BackButton,0.3f,new Vector3(0f,0f,0f));

		_State = PlayerState.JumpDown;
		m_CameraFollow._IsFollow = false;
		Vector3 v3 = new Vector3(_OriginTr.position.x,_OriginTr.position.y,m_CameraFollow.transform.position.z);
		TweenPosition.Begin (m_CameraFollow.gameObject,0.8f ,v3);

		yield return new WaitForSeconds(0.9f);
		// The player is placed before reactivation, so it appears at the origin rather than where
		// it was hidden.
		m_Player.transform.position = _OriginTr.position;

		// The rotation is reset to none here, unlike IE_HappyJumpDown, which copies
		// _OriginTr.localRotation.
		m_Player.transform.localRotation = Quaternion.identity;
		m_Player.transform.localScale = new Vector3(-1,1,1);
		m_Player.SetActive(true);

		yield return new WaitForSeconds(0.1f);



		m_PlayerJumpSp.enabled = false;

		yield return new WaitForSeconds(0.2f);
		m_CameraFollow._Target = m_Player.transform;
		m_JumpDiggerAni.enabled = false;
		m_CameraFollow._IsFollow = true;
		m_OpenPassiveTrigger = true;
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
	}

	/// <summary>
	/// Same hand-back as IE_JumpDown but with the happy clip and longer waits, 2.3 s in total.
	/// </summary>
	IEnumerator IE_HappyJumpDown(){
		yield return new WaitForSeconds(0.2f);
		_State = PlayerState.HappyAndJumpDown;
		m_CameraFollow._IsFollow = false;
		yield return new WaitForSeconds(1.2f);

		Vector3 v3 = new Vector3(_OriginTr.position.x,_OriginTr.position.y,m_CameraFollow.transform.position.z);
		TweenPosition.Begin (m_CameraFollow.gameObject,0.6f ,v3);

		yield return new WaitForSeconds(0.6f);



		m_Player.transform.position = _OriginTr.position;
		m_Player.transform.localRotation = _OriginTr.localRotation;
		m_Player.transform.localScale = new Vector3(-1,1,1);
		m_Player.SetActive(true);

		yield return new WaitForSeconds(0.1f);
		
		m_PlayerJumpSp.enabled = false;

		yield return new WaitForSeconds(0.2f);
		
		m_JumpDiggerAni.enabled = false;
		m_CameraFollow._IsFollow = true;
		m_CameraFollow._Target = m_Player.transform;
		m_OpenPassiveTrigger = true;

		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");

		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;

	}



	/// <summary>
	/// iTween adds each z angle relative to the current rotation over 0.2 s. Callers undo a tilt by
	/// passing the negated triple.
	/// </summary>
	void RotateArm(float angle01,float angle02,float angle03) {
		iTween.RotateAdd (_Arm01, new Vector3(0f,0f,angle01),0.2f);
		iTween.RotateAdd (_Arm02, new Vector3(0f,0f,angle02),0.2f);
		iTween.RotateAdd (_Arm03, new Vector3(0f,0f,angle03),0.2f);

	}



	void RestStone(){
		// Also clears m_StoneIndex so the collection can be done again. m_State is written
		// directly, so no clip plays and the volume is not changed.
		_Transform.localPosition = m_DiggerOriginPos;
		for(int i=0;i<_StoneTr.Length;i++){
			_StoneTr[i].localPosition = m_StoneTrs[i];
			_StoneTr[i].localRotation = m_StoneRot[i];
			_StoneTr[i].rigidbody2D.fixedAngle = true;
			_StoneTr[i].rigidbody2D.isKinematic = false;
		}
		m_Left = false;
		m_Right = false;
		m_StoneIndex = 0;
		m_EnterStoneIndex = 0;
		m_State = PlayerState.Empty;
		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		m_BackButtonCo.enabled = false;
		m_PlayerJumpSp.enabled = false;
		m_JumpDiggerAni.enabled = false;
		_Button.SetActive(true);
		m_BackButton.SetActive(true);
		_CanControl = false;
		_CaterpillarAni.enabled = false;
		m_OpenPassiveTrigger = true;



		TweenScale.Begin(m_BackButton,0.1f,new Vector3(0f,0f,0f));

		// Undoes the entry tilt if the digger was still inside an EnterStone.
		if(m_EnterStone){
			RotateArm(4f,-8f,2f);
			m_EnterStone = false;
		}
	}

	/// <summary>
	/// The one-second delay gives the dragged player time to settle before boarding starts.
	/// </summary>
	IEnumerator IE_PlayerLoading(){
		yield return new WaitForSeconds(1f);
		OnClickButtonEvent();
	}

}
