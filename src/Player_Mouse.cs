/*
 * Moves the player between two spots with a mouse animation, choosing a left or a right run. The
 * trigger zones show a side's button while the player's foot is in them. A tap or a drop on a
 * button calls that side's click handler. The handler starts the run at once if the player is
 * within 0.2 of the load point. Otherwise it sets the controller's direction flags and m_Open, so
 * FixedUpdate walks the player there first. Either way, two mouse instances and a loaded lunging
 * prefab are created, and IE_CreatLungingMouse plays the timed sequence. It pans the camera to the
 * end point and places the player there.
 */
using UnityEngine;
using System.Collections;

public class Player_Mouse : MonoBehaviour 
{
	public GameObject _MousePrefab;

	public GameObject _LoadPlayerParentLeft;
	public GameObject _LoadPlayerParentRight;

	public GameObject _ButtonLeft;
	public GameObject _ButtonRight;
	public GameObject _TriggerLeft;
	public GameObject _TriggerRight;

	public Transform _LoadMouseLeftParent;
	public Transform _LoadMouseRightParent;

	public Transform _EndPosLeft;
	public Transform _EndPosRight;

	private GameObject m_Player;
	private GameObject m_LoadMouseLeft;
	private GameObject m_LoadMouseRight;
	private GameObject m_LoadLungingMouse;

	private Animator m_LoadMouseLeftAni;
	private Animator m_LoadMouseRightAni;
	private Animator m_LoadLungingMouseAni;

	private Collider2D m_ButtonLeftCo;
	private Collider2D m_ButtonRightCo;

	private TweenScale m_ButtonLeftScale;
	private TweenScale m_ButtonRightScale;

	private Player_Controller m_PlayerControl;
	private CameraFollow m_CameraFollow;

	public enum DirType
	{
		Left = 0,
		Right
	}
	/// <summary>
	/// Set by the click handlers and read by FixedUpdate and IE_CreatLungingMouse to choose which
	/// side's load point, end point, scale and mouse order to use.
	/// </summary>
	private DirType m_Dir;
	/// <summary>
	/// True while the player is being walked to a load point; FixedUpdate polls it and clears it on
	/// arrival.
	/// </summary>
	private bool m_Open;

	/// <summary>
	/// Cleared by a drop so the per-step stay event starts only one run; IE_CreatLungingMouse sets
	/// it again when the run ends.
	/// </summary>
	private bool m_OpenPassiveTrigger = true;
	private float m_MinDis = 0.2f;


	void Start()
	{
		Init();

		//mouse creat
		//L to R
		Collider2DEvent.Get(_TriggerLeft).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
		                                                           {
			if(other.tag == "Player_Foot")
			{
				if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
				{
					m_ButtonLeftCo.enabled = true;
					m_ButtonLeftScale.enabled = true;
					TweenAlpha.Begin(_ButtonLeft,0.2f,1);
				}
			}
		};
		Collider2DEvent.Get(_TriggerLeft).Event_TriggerExit2D += delegate(GameObject go, Collider2D other)
		                                                           {
			if(other.tag == "Player_Foot")
			{
				if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
				{
					m_ButtonLeftCo.enabled = false;
					m_ButtonLeftScale.enabled = false;
					TweenAlpha.Begin(_ButtonLeft,0.2f,0);
				}
			}
		};
		//R to L
		Collider2DEvent.Get(_TriggerRight).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
		                                                     {
			if(other.tag == "Player_Foot")
			{
				if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
				{
					m_ButtonRightCo.enabled = true;
					m_ButtonRightScale.enabled = true;
					TweenAlpha.Begin(_ButtonRight,0.2f,1);
				}
			}
		};
		Collider2DEvent.Get(_TriggerRight).Event_TriggerExit2D += delegate(GameObject go, Collider2D other)
		                                                   {
			if(other.tag == "Player_Foot")
			{
				if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
				{
					m_ButtonRightCo.enabled = false;
					m_ButtonRightScale.enabled = false;
					TweenAlpha.Begin(_ButtonRight,0.2f,0);
				}
			}
		};

		//passive
		Collider2DEvent.Get(_ButtonLeft).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
		{
			if(other.tag == "Player")
			{
				if(m_OpenPassiveTrigger &&
					!m_PlayerControl._Disable &&
					m_PlayerControl._State == Player_Controller.State.DragEnd)
				{
					m_OpenPassiveTrigger = false;
					m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

					//Loading
					StartCoroutine(IE_PlayerLoading(true));
				}
			}
		};
		Collider2DEvent.Get(_ButtonRight).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
		                                                           {
			if(other.tag == "Player")
			{
				if(m_OpenPassiveTrigger &&
					!m_PlayerControl._Disable &&
					m_PlayerControl._State == Player_Controller.State.DragEnd)
				{
					m_OpenPassiveTrigger = false;
					m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

					//Loading
					StartCoroutine(IE_PlayerLoading(false));
				}
			}
		};

		//trigger
		UIEventListener.Get(_ButtonLeft).onClick += delegate(GameObject go){
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
				return;
			if(m_PlayerControl._State == Player_Controller.State.Stop ||
			   m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickLeftButtonEvent();
				App.MgrAudio.Play("touch_blinking",false);
			}
		};
		UIEventListener.Get(_ButtonRight).onClick += delegate(GameObject go){
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
				return;
			if(m_PlayerControl._State == Player_Controller.State.Stop ||
			   m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickRightButtonEvent();
				App.MgrAudio.Play("touch_blinking",false);
			}
		};
	}

	void Init()
	{
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		
		m_ButtonLeftCo = _ButtonLeft.GetComponent<Collider2D>();
		m_ButtonLeftScale = _ButtonLeft.GetComponent<TweenScale>();
		m_ButtonRightCo = _ButtonRight.GetComponent<Collider2D>();
		m_ButtonRightScale = _ButtonRight.GetComponent<TweenScale>();
		
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
		// Both buttons start with their collider and scale tween off, so they get no taps and
		// raise no trigger events until the foot enters a trigger zone.
		m_ButtonLeftCo.enabled = false;
		m_ButtonLeftScale.enabled = false;
		m_ButtonRightCo.enabled = false;
		m_ButtonRightScale.enabled = false;
	}

	void FixedUpdate()
	{
		if(m_Open)
		{
			// State is forced to Walk on every physics step until the player comes within m_MinDis
			// of the chosen load point.
			m_PlayerControl._State = Player_Controller.State.Walk;

			//Left
			if(m_Dir == DirType.Left)
			{	
				float distanceFootL = Vector3.Distance(m_Player.transform.position, _LoadPlayerParentLeft.transform.position);

				if(Mathf.Abs(distanceFootL) < m_MinDis)
				{
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					// Snapping onto the point removes the gap of up to 0.2 left by the distance
					// test.
					m_Player.transform.position = _LoadPlayerParentLeft.transform.position;
					// No rotation, as in the other places that set it.
					m_Player.transform.localRotation = Quaternion.identity;
					m_Player.transform.localScale = new Vector3(1,1,1);
					
					// This arrival block repeats the at-once branch of OnClickLeftButtonEvent: the
					// player and both mice get x scale 1, and the prefab goes under the left load
					// point. The two copies need matching edits.
					m_LoadMouseLeft = Instantiate(_MousePrefab) as GameObject;
					m_LoadMouseLeft.transform.parent = _LoadMouseLeftParent;
					m_LoadMouseLeft.transform.localPosition = new Vector3(0,0,0);
					m_LoadMouseLeft.transform.localScale = new Vector3(1,1,1);
					m_LoadMouseLeftAni = m_LoadMouseLeft.GetComponent<Animator>();
					
					m_LoadMouseRight = Instantiate(_MousePrefab) as GameObject;
					m_LoadMouseRight.transform.parent = _LoadMouseRightParent;
					m_LoadMouseRight.transform.localPosition = new Vector3(0,0,0);
					m_LoadMouseRight.transform.localScale = new Vector3(1,1,1);
					m_LoadMouseRightAni = m_LoadMouseRight.GetComponent<Animator>();
					
					// Creation goes through a callback, so the sequence starts only once the
					// prefab exists; m_Open is cleared below without waiting for it.
					App.MgrPrefab.Create(_LoadPlayerParentLeft,"LungingMouse Load",delegate(GameObject lungingMouse) {
						m_LoadLungingMouse = lungingMouse;
						m_LoadLungingMouse.transform.localPosition = new Vector3(0,0,0);
						m_LoadLungingMouse.transform.localScale = new Vector3(1,1,1);
						m_LoadLungingMouseAni = m_LoadLungingMouse.GetComponent<Animator>();
						
						//setting player pos
						StartCoroutine(IE_CreatLungingMouse());
					});
					m_Open = false;
				}	
			}
			//Right
			else if(m_Dir == DirType.Right)
			{
				float distanceFootR = Vector3.Distance(m_Player.transform.position, _LoadPlayerParentRight.transform.position);
				
				if(Mathf.Abs(distanceFootR) < m_MinDis)
				{
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _LoadPlayerParentRight.transform.position;
					m_Player.transform.localRotation = Quaternion.identity;
					// The right side mirrors the left with the player and both mice at x scale -1,
					// while the lunging prefab stays at scale 1.
					m_Player.transform.localScale = new Vector3(-1,1,1);

					m_LoadMouseLeft = Instantiate(_MousePrefab) as GameObject;

					m_LoadMouseLeft.transform.parent = _LoadMouseLeftParent;
					m_LoadMouseLeft.transform.localPosition = new Vector3(0,0,0);
					m_LoadMouseLeft.transform.localScale = new Vector3(-1,1,1);
					m_LoadMouseLeftAni = m_LoadMouseLeft.GetComponent<Animator>();
					
					m_LoadMouseRight = Instantiate(_MousePrefab) as GameObject;

					m_LoadMouseRight.transform.parent = _LoadMouseRightParent;
					m_LoadMouseRight.transform.localPosition = new Vector3(0,0,0);
					m_LoadMouseRight.transform.localScale = new Vector3(-1,1,1);
					m_LoadMouseRightAni = m_LoadMouseRight.GetComponent<Animator>();
					
					App.MgrPrefab.Create(_LoadPlayerParentRight,"LungingMouse Load",delegate(GameObject lungingMouse) {
						m_LoadLungingMouse = lungingMouse;
						m_LoadLungingMouse.transform.localPosition = new Vector3(0,0,0);
						m_LoadLungingMouse.transform.localScale = new Vector3(1,1,1);
						m_LoadLungingMouseAni = m_LoadLungingMouse.GetComponent<Animator>();
						
						//setting player pos
						StartCoroutine(IE_CreatLungingMouse());
					});
					m_Open = false;
				}
			}
		}
	}

	/// <summary>
	/// Runs for both a tap and a drop. The button is hidden and control taken before the distance
	/// check, so both branches leave the player under SystemControl until IE_CreatLungingMouse
	/// ends.
	/// </summary>
	void OnClickLeftButtonEvent()
	{
		m_Dir = DirType.Left;
		m_ButtonLeftCo.enabled = false;
		m_ButtonLeftScale.enabled = false;
		TweenAlpha.Begin(_ButtonLeft,0.2f,0);

		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

		float distanceL =Vector3.Distance(m_Player.transform.position,_LoadPlayerParentLeft.transform.position);
	
		if(Mathf.Abs(distanceL) < m_MinDis)
		{
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");
			m_Player.transform.position = _LoadPlayerParentLeft.transform.position;
			m_Player.transform.localRotation = Quaternion.identity;
			m_Player.transform.localScale = new Vector3(1,1,1);
			
			m_LoadMouseLeft = Instantiate(_MousePrefab) as GameObject;
			m_LoadMouseLeft.transform.parent = _LoadMouseLeftParent;
			m_LoadMouseLeft.transform.localPosition = new Vector3(0,0,0);
			m_LoadMouseLeft.transform.localScale = new Vector3(1,1,1);
			m_LoadMouseLeftAni = m_LoadMouseLeft.GetComponent<Animator>();
			
			m_LoadMouseRight = Instantiate(_MousePrefab) as GameObject;
			m_LoadMouseRight.transform.parent = _LoadMouseRightParent;
			m_LoadMouseRight.transform.localPosition = new Vector3(0,0,0);
			m_LoadMouseRight.transform.localScale = new Vector3(1,1,1);
			m_LoadMouseRightAni = m_LoadMouseRight.GetComponent<Animator>();
			
			App.MgrPrefab.Create(_LoadPlayerParentLeft,"LungingMouse Load",delegate(GameObject lungingMouse) {
				m_LoadLungingMouse = lungingMouse;
				m_LoadLungingMouse.transform.localPosition = new Vector3(0,0,0);
				m_LoadLungingMouse.transform.localScale = new Vector3(1,1,1);
				m_LoadLungingMouseAni = m_LoadLungingMouse.GetComponent<Animator>();
				
				//setting player pos
				StartCoroutine(IE_CreatLungingMouse());
			});
		}
		else
		{
			// Example: a player at x 3 with the load point at x 1 sets _Left; a player at x -2
			// sets _Right. m_Open then hands arrival to FixedUpdate.
			if(m_Player.transform.position.x > _LoadPlayerParentLeft.transform.position.x)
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
	/// Mirror of the left handler using the right load point, and x scale -1 for the player and the
	/// mice; it makes the same walk-or-start choice.
	/// </summary>
	void OnClickRightButtonEvent()
	{
		m_Dir = DirType.Right;
		m_ButtonRightCo.enabled = false;
		m_ButtonRightScale.enabled = false;
		TweenAlpha.Begin(_ButtonRight,0.2f,0);

		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
		
		float distanceR =Vector3.Distance(m_Player.transform.position,_LoadPlayerParentRight.transform.position);
		
		if(Mathf.Abs(distanceR) < m_MinDis)
		{
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");
			m_Player.transform.position = _LoadPlayerParentRight.transform.position;
			m_Player.transform.localRotation = Quaternion.identity;
			m_Player.transform.localScale = new Vector3(-1,1,1);
			
			m_LoadMouseLeft = Instantiate(_MousePrefab) as GameObject;
			m_LoadMouseLeft.transform.parent = _LoadMouseLeftParent;
			m_LoadMouseLeft.transform.localPosition = new Vector3(0,0,0);
			m_LoadMouseLeft.transform.localScale = new Vector3(-1,1,1);
			m_LoadMouseLeftAni = m_LoadMouseLeft.GetComponent<Animator>();
			
			m_LoadMouseRight = Instantiate(_MousePrefab) as GameObject;

			m_LoadMouseRight.transform.parent = _LoadMouseRightParent;
			m_LoadMouseRight.transform.localPosition = new Vector3(0,0,0);
			m_LoadMouseRight.transform.localScale = new Vector3(-1,1,1);
			m_LoadMouseRightAni = m_LoadMouseRight.GetComponent<Animator>();
			
			App.MgrPrefab.Create(_LoadPlayerParentRight,"LungingMouse Load",delegate(GameObject lungingMouse) 
			{
				m_LoadLungingMouse = lungingMouse;
				m_LoadLungingMouse.transform.localPosition = new Vector3(0,0,0);
				m_LoadLungingMouse.transform.localScale = new Vector3(1,1,1);
				m_LoadLungingMouseAni = m_LoadLungingMouse.GetComponent<Animator>();
				
				//setting player pos
				StartCoroutine(IE_CreatLungingMouse());
			});
		}
		else
		{
			if(m_Player.transform.position.x > _LoadPlayerParentRight.transform.position.x)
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
	/// Timeline once the prefab exists: after 0.2 s the chosen side's mouse plays. 0.4 s later the
	/// lunge plays, the player is hidden and a 2.2 s camera pan starts. 1.2 s later the other mouse
	/// plays, and 2 s later everything is cleaned up. The pan ends 2.2 s into that 3.2 s span.
	/// </summary>
	IEnumerator IE_CreatLungingMouse()
	{
		yield return new WaitForSeconds(0.2f);
		if(m_Dir == DirType.Left)
		{
			m_LoadMouseLeftAni.Play("Mouse");

			yield return new WaitForSeconds(0.4f);

			m_LoadLungingMouseAni.Play("LungingMouse");
			// The body is made kinematic before hiding, and stays so until the player is placed at
			// the end point.
			m_Player.rigidbody2D.isKinematic = true;
			m_Player.SetActive(false);

			// Follow is turned off so the tween owns the camera; z comes from the current camera
			// position, so only x and y move.
			m_CameraFollow._IsFollow = false;
			Vector3 targetCamera = new Vector3(_EndPosLeft.position.x,_EndPosLeft.position.y,m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject, 2.2f, targetCamera);
			
			yield return new WaitForSeconds(1.2f);
			
			m_LoadMouseRightAni.Play("Mouse");

			yield return new WaitForSeconds(2f);
			
			// The mice came from Instantiate and are destroyed here, while the lunging prefab goes
			// back through App.MgrPrefab.Unload, as it was made through App.MgrPrefab.
			Destroy(m_LoadMouseLeft);
			Destroy(m_LoadMouseRight);
			
			m_Player.transform.position = _EndPosLeft.position;
			m_Player.transform.localRotation = Quaternion.identity;
			m_Player.transform.localScale = new Vector3(1,1,1);
			m_Player.SetActive(true);

			m_Player.rigidbody2D.isKinematic = false;
			App.MgrPrefab.Unload(m_LoadLungingMouse);

			// Control, the drop trigger and camera follow come back only at the end, and both
			// direction flags from the walk are cleared.
			m_OpenPassiveTrigger = true;
			m_CameraFollow._IsFollow = true;
			m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");
			m_PlayerControl._Left = false;
			m_PlayerControl._Right = false;
		}
		else if(m_Dir == DirType.Right)
		{
			// The right run mirrors the left: the right mouse plays first, the left one after the
			// lunge, and the player ends at _EndPosRight with x scale -1.
			m_LoadMouseRightAni.Play("Mouse");
			
			yield return new WaitForSeconds(0.4f);
			
			m_LoadLungingMouseAni.Play("LungingMouse");
			m_Player.rigidbody2D.isKinematic = true;
			m_Player.SetActive(false);
			
			m_CameraFollow._IsFollow = false;
			Vector3 targetCamera = new Vector3(_EndPosRight.position.x,_EndPosRight.position.y,m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject, 2.2f, targetCamera);
			
			yield return new WaitForSeconds(1.2f);
			
			m_LoadMouseLeftAni.Play("Mouse");
				
			yield return new WaitForSeconds(2f);

			Destroy(m_LoadMouseLeft);
			Destroy(m_LoadMouseRight);
			
			m_Player.transform.position = _EndPosRight.position;
			m_Player.transform.localRotation = Quaternion.identity;
			m_Player.transform.localScale = new Vector3(-1,1,1);
			m_Player.SetActive(true);

			m_Player.rigidbody2D.isKinematic = false;
			App.MgrPrefab.Unload(m_LoadLungingMouse);

			m_OpenPassiveTrigger = true;
			m_CameraFollow._IsFollow = true;
			m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
			m_PlayerControl._State = Player_Controller.State.Stop;
			m_PlayerControl._PlayerAnimator.Play("Idle");
			m_PlayerControl._Left = false;
			m_PlayerControl._Right = false;
		}
	}

	/// <summary>
	/// The wait runs with control already taken by the drop trigger; the handler then walks the
	/// player or starts the run from wherever the player was dropped.
	/// </summary>
	IEnumerator IE_PlayerLoading(bool left)
	{
		yield return new WaitForSeconds(1f);
		if(left)
		{
			OnClickLeftButtonEvent();
		}
		else
		{
			OnClickRightButtonEvent();
		}
	}
}
