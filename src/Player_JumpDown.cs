using UnityEngine;
using System.Collections;

public class Player_JumpDown : MonoBehaviour {

	public GameObject _PlayerJumpParent;
	public GameObject _JumpDownLoad;
	public Transform _EndPos;
	public Transform _CenterPos;
	public SpriteRenderer _TreeSp;
	private GameObject m_Player;
	private Player_Controller m_PlayerControl;
	private UIDragObject m_UIDragObject;
	private CameraFollow m_CameraFollow;
	private Animator m_LoadJumpDownAni;
	private float m_MinDis = 0.2f;//距离小于这个值后会自动 移动玩家到坐标
	/// <summary>
	/// Runs on every physics step while a collider overlaps, but only acts for the player's foot
	/// while the player walks right and is not dragging. Setting the state to Stop below makes the
	/// condition fail on later steps, so the jump sequence starts once.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if(other.tag == "Player_Foot" && !m_UIDragObject._IsMove && m_PlayerControl._State == Player_Controller.State.Walk
		   && m_PlayerControl._Right){//进入之后 物体不会被移动才允许跳入
			float diatance = Vector3.Distance (_PlayerJumpParent.transform.position,m_Player.transform.position);
			// For example, a distance of 0.15 is under the 0.2 threshold, so the player snaps onto
			// the jump point.
			if(Mathf.Abs(diatance) < m_MinDis){//距离小于多少之后才执行
				m_Player.transform.position = _PlayerJumpParent.transform.position;
				m_Player.transform.localRotation = _PlayerJumpParent.transform.localRotation;
				// Kinematic keeps physics from moving the player while the scripted sequence runs,
				// and the camera stops following so the tweens can drive it.
				m_Player.rigidbody2D.isKinematic = true;
				m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
				m_PlayerControl._State = Player_Controller.State.Stop;
				m_PlayerControl._PlayerAnimator.Play("Idle");
				m_PlayerControl._Right = false;
				m_PlayerControl._Left = false ;
				m_CameraFollow._IsFollow = false;
				StartCoroutine(IE_JumpDown());
			}
		}
	}
	// Use this for initialization
	void Start () {
		// These cached references must exist before a trigger fires.
		m_Player = GameObject.FindGameObjectWithTag ("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller> ();
		m_UIDragObject = m_Player.GetComponent<UIDragObject>();
		m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
	}
	/// <summary>
	/// Waits 0.5 seconds, then creates the jump prefab under the jump point. Its callback plays the
	/// animation, hides the tree sprite and player, tweens the camera to the centre over 0.8
	/// seconds and hands over to IE_Down.
	/// </summary>
	IEnumerator IE_JumpDown(){
		//相机移动到指定位置，播放动画之后 再移动玩家到指定位置执行
		yield return new WaitForSeconds(0.5f);//加载Loading
		App.MgrPrefab.Create (_PlayerJumpParent, "Player_JumpDown Load", delegate(GameObject go) {
			_JumpDownLoad = go;
			m_LoadJumpDownAni = _JumpDownLoad.GetComponent<Animator>();
			m_LoadJumpDownAni.Play("Player_JumpDown");
			_TreeSp.enabled = false;
			m_Player.SetActive(false);
			Vector3 CamerEndPos = new Vector3(_CenterPos.position.x,_CenterPos.position.y,m_CameraFollow.transform.position.z);
			TweenPosition.Begin(m_CameraFollow.gameObject,0.8f,CamerEndPos,true);
			StartCoroutine(IE_Down());
		}, PrefabFrom.Auto);
	}
	IEnumerator IE_Down(){
		// This wait matches the 0.8 second camera tween. The player reappears 0.2 seconds after
		// the 1.2 second tween ends.
		yield return new WaitForSeconds(0.8f);
		Vector3 endpos = new Vector3(_EndPos.position.x,_EndPos.position.y,m_CameraFollow.transform.position.z);
		TweenPosition.Begin(m_CameraFollow.gameObject,1.2f,endpos,true);
		yield return new WaitForSeconds(1.4f);
		m_Player.transform.position = _EndPos.position;
		m_Player.transform.localRotation = _EndPos.localRotation;
		m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
		m_Player.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		_TreeSp.enabled = true;
		m_CameraFollow._IsFollow = true;
		// Undoes the lock set in OnTriggerStay2D.
		m_Player.rigidbody2D.isKinematic = false;
		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._PlayerAnimator.Play("Idle");
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;
		// The prefab created in IE_JumpDown is unloaded with no delay.
		App.MgrPrefab.Unload (_JumpDownLoad,0f);
	}
}
