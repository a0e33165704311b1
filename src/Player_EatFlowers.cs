/*
 * Runs a flower-eating scene. The player walks to the nearer of two anchors, a loaded animation
 * replaces the player, a flower advances through three stages, and the camera pans up and back
 * before control returns. The button, foot trigger and walk-to-anchor logic work as in the
 * cotton-candy scene, but arrival starts IE_EatFlowers, which loads the animation and chains into
 * IE_Delaty for the timed sequence. m_EatNumber counts eats from 1 to 3 and selects the flower
 * stage in EatFlowers. After the third eat the button is hidden, and once _Visible stops being
 * rendered the flower and counter are reset.
 */
using UnityEngine;
using System.Collections;
using System;

public class Player_EatFlowers : MonoBehaviour 
{
	private int m_EatNumber;								// 吃花的記數
	private bool m_OpenPassiveTrigger = true;				// 被動觸發的開關
	
	public Transform _LeftPos;
	public Transform _RightPos;
	
	public GameObject _EatFlowerLeftParent;
	public GameObject _EatFlowerRightParent;	
	public GameObject _Button;
	public GameObject _Trigger;
	public GameObject _Flower;
	public GameObject _Visible;
	/// <summary>
	/// Flower stage prefabs: index 0 or 1 for the first eat from the left or right, then 2 and 3
	/// for the second and third, so at least four entries are needed.
	/// </summary>
	public GameObject[] _Flowers;
	
	private SpriteRenderer m_EatFlowerLeftSp;
	private SpriteRenderer m_EatFlowerRightSp;
	private SpriteRenderer m_FlowerSp;
	private Collider2D m_ButtonCo;
	private TweenScale m_ButtonScale;
	private GameObject m_Player;
	/// <summary>
	/// Holds the loaded eating animation so IE_Delaty can unload it. m_CurrentFlower is the live
	/// stage instance, and m_Flower briefly holds the one being replaced.
	/// </summary>
	private GameObject m_LoadEatFlower;
	private GameObject m_Flower;
	private GameObject m_CurrentFlower;
	private Animator m_LoadEatFlowerAni;
	private Player_Controller m_PlayerControl;
	private CameraFollow m_CameraFollow;
	
	/// <summary>
	/// m_Open keeps FixedUpdate walking toward the anchor chosen by m_Left or m_Right;
	/// OnClickButtonEvent sets these flags.
	/// </summary>
	private bool m_Open;
	private bool m_Left;
	private bool m_Right;
	
	/// <summary>
	/// Arrival radius in world units for snapping onto an anchor.
	/// </summary>
	private float m_MinDis = 0.2f;
	
	void Start () 
	{
		Init ();
		
		// The scene resets only after all three eats. When _Visible reports it is no longer
		// rendered, the original flower and button return, the last stage instance is destroyed
		// and the count restarts.
		VisibleEvent.Get (_Visible).Event_BecameInvisible += delegate() 
		{
			if(m_EatNumber == 3)
			{
				_Button.SetActive(true);
				_Flower.SetActive(true);
				UnityEngine.Object.Destroy(m_CurrentFlower);
                m_EatNumber = 0;
			}
		};

		
		// 按錢觸發區(Player_Foot)
		Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate(GameObject go, Collider2D other) 
		{
			// The button reacts only under PlayerControl: it becomes tappable and fades in over
			// 0.2 s while the foot stays in the zone.
			if(other.tag == "Player_Foot" && m_PlayerControl._ControlMode== Player_Controller.ControlMode.PlayerControl)
			{
				m_ButtonCo.enabled = true;
				m_ButtonScale.enabled = true;
				TweenAlpha.Begin(_Button, 0.2f, 1);
			}
		};
		
		// 按錢觸發區(Player_Foot)
		Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) 
		{
			// Reverses the stay handler when the foot leaves: the button becomes inert and fades
			// out.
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
			// The sequence starts automatically once the player body rests on the button after a
			// drag. The flag and SystemControl block repeats until IE_Delaty re-arms them at the
			// end.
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
			// Taps are ignored during the scripted sequence and accepted only while the player is
			// stopped or walking.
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
		m_ButtonCo = _Button.GetComponent<Collider2D>();
		m_ButtonScale = _Button.GetComponent<TweenScale>();
		m_Player = GameObject.FindGameObjectWithTag("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller>();
		// CameraFollow is cached so the sequence can switch off its following while this class
		// tweens the camera itself.
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        m_ButtonCo.enabled = false;
		m_ButtonScale.enabled = false;
	}
	
	void FixedUpdate()
	{
		if(m_Open == true)
		{
			// The state is forced to Walk on every physics tick until arrival overrides it to Stop
			// in the same tick.
			m_PlayerControl._State = Player_Controller.State.Walk;
	
			if(m_Left == true)
			{
				float distance = Vector3.Distance(m_Player.transform.position, _LeftPos.position);
				if(Mathf.Abs(distance) < m_MinDis)
				{
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _LeftPos.position;
					// Besides position and facing, the anchor's local rotation is copied to the
					// player before the eat begins.
					m_Player.transform.localRotation = _LeftPos.localRotation;
					m_Player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);	
					
					// Clearing m_Open and the side flag right after starting the coroutine stops
					// FixedUpdate from starting it again on the next tick.
					StartCoroutine(IE_EatFlowers(true));
					m_Open = false;
					m_Left = false;
				}
			}
	   
			if(m_Right == true)
			{
				float distance = Vector3.Distance(m_Player.transform.position, _RightPos.position);
				if(Mathf.Abs(distance) < m_MinDis)
				{
					m_PlayerControl._State = Player_Controller.State.Stop;
					m_PlayerControl._PlayerAnimator.Play("Idle");
					m_Player.transform.position = _RightPos.position;
					m_Player.transform.localRotation = _RightPos.localRotation;	
					m_Player.transform.localScale = new Vector3(-1.0f,1.0f,1.0f);
					
					StartCoroutine(IE_EatFlowers(false));
					m_Open = false;
					m_Right = false;
				}
			}
		}
	}
	
	void OnClickButtonEvent()
	{
		m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;
		TweenAlpha.Begin(_Button, 0.2f, 0.0f);
		
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
		
        float leftdis = Vector3.Distance(m_Player.transform.position,  _LeftPos.position);
        float rightdis = Vector3.Distance(m_Player.transform.position,  _RightPos.position);

        // Closer anchor wins, with ties going right. Example: anchors 3.0 left and 5.0 right
        // select left.
        if(Mathf.Abs(leftdis) < Mathf.Abs(rightdis))
        {
            m_Left = true;
			
            if(Mathf.Abs(leftdis) < m_MinDis) //到達座標
			{
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _LeftPos.position;
				m_Player.transform.localRotation = _LeftPos.localRotation;
				m_Player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);	
				
				StartCoroutine(IE_EatFlowers(true));
			}
			else
			{
                // Direction flags are set from which side of the anchor the player is on. Example:
                // player at x = 10 and anchor at x = 7 walks left.
                if (m_Player.transform.position.x > _LeftPos.position.x) // 向左走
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
        else
        {
            m_Right = true;
            if(Mathf.Abs(rightdis) < m_MinDis) 
			{
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_Player.transform.position = _RightPos.position;
				m_Player.transform.localRotation = _RightPos.localRotation;	
	            m_Player.transform.localScale = new Vector3(-1.0f,1.0f,1.0f);				
				
				StartCoroutine(IE_EatFlowers(false));	
			}
			else
			{
                if (m_Player.transform.position.x > _RightPos.position.x) // 向左走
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
	
	IEnumerator IE_EatFlowers(bool left)
	{
		// After a short pause, the animation prefab is loaded under the side's parent at its
		// origin with unit scale.
		yield return new WaitForSeconds (0.2f);
		
		if(left == true)
		{
			App.MgrPrefab.Create(_EatFlowerLeftParent, "PlayerEatFlowers Load", delegate(GameObject eatFlower) 
			{
				m_LoadEatFlower = eatFlower;
				m_LoadEatFlower.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				m_LoadEatFlower.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				m_LoadEatFlowerAni = m_LoadEatFlower.GetComponent<Animator>();
				m_LoadEatFlowerAni.Play("PlayerEatFlower");
				// The real player is hidden and camera following stopped while the loaded
				// animation plays; IE_Delaty restores both at its end.
				m_Player.SetActive(false);
				m_CameraFollow._IsFollow = false;
				
				// The timed sequence starts from the load callback, so its delays count from when
				// the prefab is ready, not from arrival.
				StartCoroutine(IE_Delaty(true));
			});
		}
		else
		{
			App.MgrPrefab.Create(_EatFlowerRightParent, "PlayerEatFlowers Load", delegate(GameObject eatFlower) 
			{
				m_LoadEatFlower = eatFlower;
				m_LoadEatFlower.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				m_LoadEatFlower.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				m_LoadEatFlowerAni = m_LoadEatFlower.GetComponent<Animator>();
				m_LoadEatFlowerAni.Play("PlayerEatFlower");
				m_Player.SetActive(false);
				m_CameraFollow._IsFollow = false;
				
				StartCoroutine(IE_Delaty(false));
			});
		}
	}
	
	IEnumerator IE_Delaty(bool left)
	{
		// 0.3 s into the animation the flower advances one stage.
		yield return new WaitForSeconds (0.3f);
		
		if(left)
		{
			EatFlowers(true);
		}
		else
		{
			EatFlowers(false);
		}
		
		// After a further 1.6 s the camera tweens over 1.5 s to 7 units above the anchor, keeping
		// its own z so depth is unchanged.
		yield return new WaitForSeconds (1.6f);
		
		
		if(left)
		{
			Vector3 pos = new Vector3(_LeftPos.position.x, _LeftPos.position.y+7f, m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject, 1.5f, pos);
		}
		else
		{
			Vector3 pos = new Vector3(_RightPos.position.x, _RightPos.position.y+7f, m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject, 1.5f, pos);			
		}
		
		// 2.0 s after the upward tween starts (0.5 s after it ends), the camera returns to anchor
		// height over 1.1 s.
		yield return new WaitForSeconds (2.0f);
		
		if(left)
		{
			Vector3 pos = new Vector3(_LeftPos.position.x, _LeftPos.position.y, m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject, 1.1f, pos);
		}
		else
		{
			Vector3 pos = new Vector3(_RightPos.position.x, _RightPos.position.y, m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject, 1.1f, pos);			
		}
		
		// Timeline from load: 0.3 + 1.6 + 2.0 + 1.0 = 4.9 s until the player reappears, then 0.2 s
		// more before control returns.
		yield return new WaitForSeconds (1.0f);
		
		// The player is shown again at the anchor in Stop and Idle, and the loaded animation is
		// unloaded.
		m_Player.SetActive(true);
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		App.MgrPrefab.Unload(m_LoadEatFlower);

		yield return new WaitForSeconds (0.2f);

		// After the third eat the button is deactivated. Its click and trigger events then stop
		// until the invisible reset activates it again.
		if(m_EatNumber == 3)
		{
			_Button.SetActive(false);
		}
		// Restores camera following, re-arms the drag-drop start, returns input to the player and
		// clears the direction flags set by OnClickButtonEvent.
		m_CameraFollow._IsFollow = true;
		m_OpenPassiveTrigger = true;
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
	}
	
	// 自動啟動帕魯和開關(1秒啟動)
	IEnumerator IE_PlayerLoading()
	{
		yield return new WaitForSeconds(1.0f);
		// Runs OnClickButtonEvent directly, skipping the tap handler's mode and state checks and
		// the tap sound.
		OnClickButtonEvent();
	}
	
	void EatFlowers(bool left)
	{
		// The count is incremented before the checks, so the first call builds stage one. Example:
		// the third call replaces the stage-two instance with _Flowers[3] at the same spot.
		++m_EatNumber;
        if (m_EatNumber == 1)
        {
			if(left)
			{
	            // The first stage depends on which side was eaten from. It is placed where the
	            // original _Flower stands, and the original is then hidden.
	            m_CurrentFlower = (GameObject)GameObject.Instantiate(_Flowers[0]);
	            m_CurrentFlower.transform.parent = transform;
	            m_CurrentFlower.transform.position = _Flower.transform.position;
                _Flower.SetActive(false);
			}
			else
			{
	            m_CurrentFlower = (GameObject)GameObject.Instantiate(_Flowers[1]);
	            m_CurrentFlower.transform.parent = transform;
	            m_CurrentFlower.transform.position = _Flower.transform.position;
                _Flower.SetActive(false);				
			}
        }
        else if(m_EatNumber == 2)
        {
            // Later stages take the previous instance's position, then the previous instance is
            // destroyed; m_Flower only holds it for this swap.
            m_Flower = m_CurrentFlower;
            m_CurrentFlower = (GameObject)GameObject.Instantiate(_Flowers[2]);
            m_CurrentFlower.transform.parent = transform;
            m_CurrentFlower.transform.position = m_Flower.transform.position;
            UnityEngine.Object.Destroy(m_Flower);
        }
		else if(m_EatNumber == 3)
        {
            m_Flower = m_CurrentFlower;
            m_CurrentFlower = (GameObject)GameObject.Instantiate(_Flowers[3]);
            m_CurrentFlower.transform.parent = transform;
            m_CurrentFlower.transform.position = m_Flower.transform.position;
            UnityEngine.Object.Destroy(m_Flower);
        }
	}
}
