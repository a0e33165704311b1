/*
 * Moves the player to the nearer of two anchor points beside a button and plays a cotton-candy
 * eating animation there. Start wires four events. The foot trigger fades the button in and out,
 * and a tap on the button, or the player resting on it after a drag, leads to OnClickButtonEvent.
 * That method hands the player to SystemControl and picks the closer anchor. If the player is
 * already within m_MinDis it snaps and spawns the animation at once; otherwise it sets a side flag
 * and m_Open so FixedUpdate keeps the player walking until arrival.
 */
using UnityEngine;
using System.Collections;

public class Player_EatCottonCandy : MonoBehaviour 
{
	/// <summary>
	/// This class only ever clears this flag, so the drag-drop start fires at most once unless
	/// another script sets it true again.
	/// </summary>
	[HideInInspector] public bool m_OpenPassiveTrigger = true;		// 被動觸發的開關
	
	public GameObject _Button;
	public GameObject _Tigger;
	public GameObject _EatCottonCandy;
    public Transform _LeftTr;
	public Transform _RightTr;
	
	private Collider2D m_ButtonCo;
	private TweenScale m_ButtonScale;
	private GameObject m_Player;
	private Player_Controller m_PlayerControl;
	private Animator m_EatCandyAni;
	
	/// <summary>
	/// The side flags name the anchor being walked to; FixedUpdate clears the side flag together
	/// with m_Open on arrival.
	/// </summary>
	private bool m_Left;
	private bool m_Right;
	private bool m_Open;
	
	/// <summary>
	/// Arrival radius in world units: within 0.2 of an anchor the player is snapped exactly onto
	/// it.
	/// </summary>
	private float m_MinDis = 0.2f;
	
	void Start () 
    {
		Init ();
		
		// 按錢觸發區(Player_Foot)
		Collider2DEvent.Get(_Tigger).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) 
		{
			// The button reacts only while the player is under PlayerControl, so it does not
			// reappear during the scripted walk or animation.
			if(other.tag == "Player_Foot" && m_PlayerControl._ControlMode== Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonCo.enabled = true;
				m_ButtonScale.enabled = true;
				// The collider and scale tween are enabled before the fade to full opacity over
				// 0.2 s, so the button can be tapped as it appears.
				TweenAlpha.Begin(_Button, 0.2f, 1);
			}
		};
		
		// 按錢觸發區(Player_Foot)
		Collider2DEvent.Get(_Tigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) 
		{
			// Mirrors the stay handler: the button becomes inert and fades out when the foot
			// leaves the zone.
			if(other.tag == "Player_Foot" && m_PlayerControl._ControlMode== Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonCo.enabled = false;
				m_ButtonScale.enabled = false;
				TweenAlpha.Begin(_Button, 0.2f, 0.0f);
			}
		};
		
		// 按鈕觸發區(Player)
		Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) 
		{
			// The sequence starts automatically when the player body rests on the button after a
			// drag ended and the controller is not disabled. Clearing the flag and switching to
			// SystemControl first keeps later TriggerStay2D calls from starting it again.
			if(other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State==Player_Controller.State.DragEnd)
			{
				m_OpenPassiveTrigger = false;
				m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
				StartCoroutine(IE_PlayerLoading());
			}
		};
		
		// 按鈕觸發按後事件
		UIEventListener.Get (_Button).onClick += delegate(GameObject go) 
		{
			// Taps are ignored while the scripted sequence owns the player, and are accepted only
			// when the player is stopped or walking.
			if(m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
				return;
			
			if(m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
			{
				OnClickButtonEvent();
				App.MgrAudio.Play("touch_blinking");
			}
		};
	}
	
	void Init()
	{
		// The button starts with its collider and scale tween off, so it cannot be tapped until
		// the foot trigger enables them.
		m_ButtonCo = _Button.GetComponent<Collider2D>();
		m_ButtonScale = _Button.GetComponent<TweenScale>();
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		m_ButtonScale.enabled = false;
        m_ButtonCo.enabled = false;
	}
	
	void FixedUpdate()
	{
		if(m_Open == true)
		{
			// The state is forced to Walk on every physics tick while the walk is pending; the
			// arrival branch below overrides it to Stop in the same tick.
			m_PlayerControl._State = Player_Controller.State.Walk;
	
			if(m_Left == true)
			{
				float distance = Vector3.Distance(m_Player.transform.position, _LeftTr.position);
				// Example: at 0.15 from the left anchor the player is snapped onto it, faced with
				// scale x = 1, and the left eating animation is spawned.
				if(Mathf.Abs(distance) < m_MinDis)
				{
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _LeftTr.position;
		            m_Player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);				
					// The loaded instance takes the placeholder's local position and rotation and
					// plays the side-specific clip. The placeholder is then hidden so only the
					// animated copy shows.
					App.MgrPrefab.Create(gameObject, "EatCottonCandy Load", delegate(GameObject eatcandy){
						eatcandy.transform.localPosition = _EatCottonCandy.transform.localPosition;
						eatcandy.transform.localRotation = _EatCottonCandy.transform.localRotation;
						m_EatCandyAni =  eatcandy.GetComponent<Animator>();
						m_EatCandyAni.Play("EatCottonCandyLeft");
						_EatCottonCandy.SetActive(false);
					});
		            m_Left = false;
					m_Open = false;
				}
			}
	   
			if(m_Right == true)
			{
				float distance = Vector3.Distance(m_Player.transform.position, _RightTr.position);
				if(Mathf.Abs(distance) < m_MinDis)
				{
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _RightTr.position;
		            // Scale x = -1 mirrors the player so it faces the other way at the right
		            // anchor.
		            m_Player.transform.localScale = new Vector3(-1.0f,1.0f,1.0f);						
					App.MgrPrefab.Create(gameObject, "EatCottonCandy Load", delegate(GameObject eatcandy){
						eatcandy.transform.localPosition = _EatCottonCandy.transform.localPosition;
						eatcandy.transform.localRotation = _EatCottonCandy.transform.localRotation;
						m_EatCandyAni =  eatcandy.GetComponent<Animator>();
						m_EatCandyAni.Play("EatCottonCandyRight");
						_EatCottonCandy.SetActive(false);
					});
		            m_Right = false;
					m_Open = false;
				}
			}
		}
	}
	
	void OnClickButtonEvent()
	{
		m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
		TweenAlpha.Begin(_Button, 0.2f, 0.0f);
		
		// From here the player belongs to the scripted sequence, and the click and foot-trigger
		// handlers ignore input under SystemControl.
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
		
        float leftdis = Vector3.Distance(m_Player.transform.position,  _LeftTr.position);
        float rightdis = Vector3.Distance(m_Player.transform.position,  _RightTr.position);

        // Picks the closer anchor, with ties going right. Example: anchors 3.0 left and 5.0 right
        // select left.
        if(Mathf.Abs(leftdis) < Mathf.Abs(rightdis))
        {
            m_Left = true;
			
            if(Mathf.Abs(leftdis) < m_MinDis) //到達座標
			{
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _LeftTr.position;
	            m_Player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);				
				App.MgrPrefab.Create(gameObject, "EatCottonCandy Load", delegate(GameObject eatcandy){
					eatcandy.transform.localPosition = _EatCottonCandy.transform.localPosition;
					eatcandy.transform.localRotation = _EatCottonCandy.transform.localRotation;
					m_EatCandyAni =  eatcandy.GetComponent<Animator>();
					m_EatCandyAni.Play("EatCottonCandyLeft");
					_EatCottonCandy.SetActive(false);
				});
			}
			else
			{
                // Sets the controller's direction flags from which side of the anchor the player
                // is on. Example: player at x = 10 and anchor at x = 7 gives _Left.
                if (m_Player.transform.position.x > _LeftTr.position.x) // 向左走
                {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else   // 向右走
                {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }
				// The rest of the approach is left to FixedUpdate, which stops the walk once the
				// player is within m_MinDis.
				m_Open = true;
			}
        }
        else
        {
            m_Right = true;
            if(Mathf.Abs(rightdis) < m_MinDis) 
			{
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _RightTr.position;
	            m_Player.transform.localScale = new Vector3(-1.0f,1.0f,1.0f);				
				App.MgrPrefab.Create(gameObject, "EatCottonCandy Load", delegate(GameObject eatcandy){
					eatcandy.transform.localPosition = _EatCottonCandy.transform.localPosition;
					eatcandy.transform.localRotation = _EatCottonCandy.transform.localRotation;
					m_EatCandyAni =  eatcandy.GetComponent<Animator>();
					m_EatCandyAni.Play("EatCottonCandyRight");
					_EatCottonCandy.SetActive(false);
				});
			}
			else
			{
                // Same direction choice as the left branch, measured against the right anchor.
                if (m_Player.transform.position.x > _RightTr.position.x) // 向左走
                {
                    m_PlayerControl._Left = true;
                    m_PlayerControl._Right = false;
                }
                else   // 向右走
                {
                    m_PlayerControl._Left = false;
                    m_PlayerControl._Right = true;
                }
				m_Open = true;
			}
        }
    }
	
	// 自動啟動帕魯和開關(1秒啟動)
	IEnumerator IE_PlayerLoading()
	{
		// Runs OnClickButtonEvent directly, without the tap handler's mode and state checks and
		// without the tap sound.
		yield return new WaitForSeconds(1.0f);
		OnClickButtonEvent();
	}
}
