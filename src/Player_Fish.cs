/*
 * Runs a scripted dive: the player swims from the button to _TargetTr, a loaded animation replaces
 * the player for a while, then the player, the button and control come back. A tap while stopped
 * or walking, or a drop on the button after a drag, calls OnClickButtonEvent. That starts IE_Dive,
 * then PlayerDive, then IE_StartDive, which sets m_Dive. FixedUpdate then moves the body until it
 * arrives, and starts IE_BitFace and then IE_UnloadAni.
 */
using UnityEngine;
using System.Collections;

public class Player_Fish : MonoBehaviour 
{
	public YellowFishEvent[] _YellowFishEvents;
	public Water _Water;
	public GameObject _Button;
	public Transform _TargetTr;

	private GameObject m_Player;
	private GameObject m_LoadBitFace;
	private Animator m_LoadBitFaceAni;
	private Player_Controller m_PlayerControl;
	private FloatingObject m_FloatingObject;

	private Collider2D m_ButtonCo;
	private TweenScale m_ButtonScale;

	private Vector2 m_Dir = Vector2.zero;
	public  float   _Speed = 5f;

	private bool  m_isLeft;
	private bool  m_Dive;

	/// <summary>
	/// Cleared when a drop starts the dive, so the per-step stay event starts the sequence only
	/// once; IE_UnloadAni sets it again at the very end.
	/// </summary>
	private bool  m_OpenPassiveTrigger = true;
	private float m_MinDis = 0.2f;

	void Start()
	{
		Init();

		//passive
		Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
		{
			if(other.tag == "Player")
			{
				if(m_OpenPassiveTrigger &&
					!m_PlayerControl._Disable &&
					m_PlayerControl._State == Player_Controller.State.DragEnd)
				{
					m_OpenPassiveTrigger = false;
					OnClickButtonEvent();
				}
			}
		};

		//trigger
		UIEventListener.Get(_Button).onClick += delegate(GameObject go){
			if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
				return;
			if(m_PlayerControl._State == Player_Controller.State.Stop ||
				m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickButtonEvent();
				App.MgrAudio.Play("touch_blinking",false);
			}
		};
	}

	void Init()
	{
		m_ButtonCo  = _Button.GetComponent<Collider2D>();
		m_ButtonScale = _Button.GetComponent<TweenScale>();

		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		m_FloatingObject = m_Player.GetComponent<FloatingObject>();
	}

	void FixedUpdate()
	{
		if(m_Dive)
		{
			m_Dir = _TargetTr.position - m_Player.transform.position;

			float distance = Vector3.Distance(_TargetTr.position,m_Player.transform.position);
			// Each step moves the body _Speed * fixedDeltaTime toward the target. With 5 and a
			// 0.02 s step that is 0.1 units, less than the 0.2 radius, so the distance, measured
			// before the move, drops below m_MinDis without passing the target.
			m_Player.rigidbody2D.MovePosition(m_Player.rigidbody2D.position + m_Dir.normalized * _Speed * Time.fixedDeltaTime);

			if(Mathf.Abs(distance) < m_MinDis)
			{
				m_Player.rigidbody2D.isKinematic = true; 

				m_Player.GetComponent<SpriteRenderer>().sortingOrder = 10;
				m_PlayerControl._FrontLegSp.sortingOrder = 11;
				m_PlayerControl._HindLegSp.sortingOrder = 9;
				m_PlayerControl._HeadSp.sortingOrder = 11;

				iTween.RotateTo(m_Player,new Vector3(0,0,0),0.5f);

				foreach(var red in _YellowFishEvents)
				{
					red.BornFish();
				}

				//load BitFace
				StartCoroutine(IE_BitFace());
				m_Dive = false;
			}
		}
	}

	void OnClickButtonEvent()
	{
		m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
		TweenAlpha.Begin(_Button,0.2f,0);

		m_PlayerControl.ChangePlayerSprierLayer(50);
		m_PlayerControl._ControlMode =  Player_Controller.ControlMode.SystemControl;
		m_PlayerControl._State = Player_Controller.State.Dive;

		m_Player.rigidbody2D.isKinematic = true; 
		_Water._UsePhysics = false;

		StartCoroutine(IE_Dive());
	}

	IEnumerator IE_BitFace()
	{
		yield return new WaitForSeconds(0.5f);
		// The prefab is made under _TargetTr and flipped by m_isLeft from PlayerDive. The player
		// is hidden only once the prefab exists, and the unload timer starts from that moment.
		App.MgrPrefab.Create(_TargetTr.gameObject,"BitFace Load",delegate(GameObject bitFace) 
		{
			m_LoadBitFace = bitFace;	
			if(m_isLeft)
				m_LoadBitFace.transform.localScale = new Vector3(-1,1,1);
			else
				m_LoadBitFace.transform.localScale = new Vector3(1,1,1);
			m_LoadBitFaceAni = m_LoadBitFace.GetComponent<Animator>();
			m_LoadBitFaceAni.Play("Player_BitFace");

			m_Player.SetActive(false);

			//unload m_LoadBitFace
			StartCoroutine(IE_UnloadAni());
		});
	}

	IEnumerator IE_UnloadAni()
	{
		// After 1.8 s the player returns and the prefab is unloaded. 0.5 s later the button and
		// control return. 0.5 s after that, _isDive is cleared and the sorting orders go to
		// 50/51/49/51.
		yield return new WaitForSeconds(1.8f);

		m_Player.SetActive(true);
		App.MgrPrefab.Unload(m_LoadBitFace);

		yield return new WaitForSeconds(0.5f);

		m_ButtonCo.enabled = true;
		m_ButtonScale.enabled = true;
		TweenAlpha.Begin(_Button,0.2f,1);

		m_PlayerControl._ControlMode =  Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._isDive = true;

		m_OpenPassiveTrigger = true;
		m_Player.rigidbody2D.isKinematic = false;

		m_FloatingObject._FixRotation = true;
		_Water._UsePhysics = true;
		_Water._Type = Water.Type.Interaction;

		//outWater
		yield return new WaitForSeconds(0.5f);
		m_PlayerControl._isDive = false;

		m_Player.GetComponent<SpriteRenderer>().sortingOrder = 50;
		m_PlayerControl._FrontLegSp.sortingOrder = 51;
		m_PlayerControl._HindLegSp.sortingOrder = 49;
		m_PlayerControl._HeadSp.sortingOrder = 51;

		//Play out Water Sound
		App.MgrAudio.Play("water-splash_out",false);

		//Stop Dive Sound
		if(App.MgrAudio.IsPlaying("diving_loop"))
		{
			App.MgrAudio.Stop("diving_loop");
		}
	}

	IEnumerator IE_Dive()
	{
		yield return new WaitForSeconds(0.35f);
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._IdleState = Player_Controller.IdleState.SwimIdle;
		m_PlayerControl._isDive = true;
		_Water._Type = Water.Type.Animation;

		PlayerDive();
	}

	public void PlayerDive()
	{
		m_FloatingObject._FixRotation = false;

		// Degrees of the player-minus-target offset, with x as the first Atan2 argument. A target
		// straight below gives 0; a target at (1,-1) from the player gives -45; at (-1,-1) it
		// gives 45.
		float angle = Mathf.Atan2(m_Player.transform.position.x - _TargetTr.position.x,m_Player.transform.position.y - _TargetTr.position.y) * 180 / Mathf.PI;
		if(_TargetTr.position.x > m_Player.transform.position.x)
		{
			m_Player.transform.localScale = new Vector3(1,1,1);
			m_isLeft = true;
		}
		else
		{
			m_Player.transform.localScale = new Vector3(-1,1,1);
			m_isLeft = false;
		}

		StartCoroutine(IE_StartDive(angle));
	}

	IEnumerator IE_StartDive(float angle)
	{
		yield return new WaitForSeconds(0.1f);
		// -45 turns to -(-45)-90 = -45, 45 to 90-45 = 45, and 0 to 90. m_Dive is set only after
		// the 0.1 s wait and the rotate call, so FixedUpdate starts moving from then on.
		if(angle < 0)
		{
			iTween.RotateTo(m_Player,new Vector3(0,0,-angle-90),0.2f);
		}
		else
		{
			iTween.RotateTo(m_Player,new Vector3(0,0,90-angle),0.2f);
		}
		m_Dive = true;
	}
}
