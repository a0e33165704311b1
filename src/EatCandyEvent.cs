/*
 * Stages a cotton-candy eating scene: a random candy is spawned under _CandyTr, an eating figure
 * plays under the left or right parent, and the player is hidden. The candy is then released to
 * fall, faded and destroyed. Finally the player is shown again, control is restored, the parent's
 * trigger is re-armed, and this object destroys itself. CreatCandy must run before IE_EatAni's
 * second step, which plays the candy clip through m_CandyAni.
 */
using UnityEngine;
using System.Collections;

public class EatCandyEvent : MonoBehaviour {

	public GameObject[] _Candys;
	public GameObject _EatCottonCandyLeftParent,_EatCottonCandyRightParent;
	public GameObject _PlayerEat;
	public Transform _CandyTr;


	private GameObject m_Player;
	private Player_Controller m_PlayerControl;
	private Player_EatCottonCandy m_PlayerEatCottonCandy;
	private Animator m_CandyAni,m_PlayerEatAni;

	private GameObject m_Candy;
	private int m_CandyIndex;

	// Use this for initialization
	void Start () {
		m_Player = GameObject.FindGameObjectWithTag ("Player");
		m_PlayerControl = m_Player.GetComponent<Player_Controller> ();
		m_PlayerEatCottonCandy = transform.parent.GetComponent<Player_EatCottonCandy> ();
	}
	
	void CreatCandy(int n){
		// The integer Range excludes 4, so the index is 1 to 3. _Candys needs at least three
		// entries, and the clip names run from CottonCandy01 to CottonCandy03.
		m_CandyIndex = Random.Range (1,4);
		m_Candy = Instantiate (_Candys [m_CandyIndex - 1]) as GameObject;
		m_Candy.transform.parent = _CandyTr;
		m_Candy.transform.localPosition = new Vector3 (0, 0, 0);
		m_Candy.transform.localRotation = new Quaternion (0, 0, 0, 0);
		// Passing n as -1 mirrors the candy horizontally.
		m_Candy.transform.localScale = new Vector3 (n, 1, 1);
		m_CandyAni = m_Candy.GetComponent<Animator>();
	}

	public void CreatEatCandyAni(int k){
		// k 0 uses the left parent and k 1 the right; any other value does nothing.
		if (k == 0) {
			GameObject eat = Instantiate(_PlayerEat)as GameObject;
			eat.transform.parent = _EatCottonCandyLeftParent.transform;
			eat.transform.localPosition = new Vector3(0f,0f,0f);
			eat.transform.localScale = new Vector3(1f,1f,1f);
			m_PlayerEatAni = eat.GetComponent<Animator>();
			m_PlayerEatAni.Play("Eat");
			StartCoroutine(IE_EatAni());
		} 
		else if(k == 1){
			GameObject eat = Instantiate(_PlayerEat)as GameObject;
			eat.transform.parent = _EatCottonCandyRightParent.transform;
			eat.transform.localPosition = new Vector3(0f,0f,0f);
			eat.transform.localScale = new Vector3(1f,1f,1f);
			m_PlayerEatAni = eat.GetComponent<Animator>();
			m_PlayerEatAni.Play("Eat");
			StartCoroutine(IE_EatAni());
		}

	}


	IEnumerator IE_EatAni(){
		yield return new WaitForSeconds (0.2f);
		m_Player.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		m_CandyAni.Play ("CottonCandy0"+m_CandyIndex);
	}

	void CandyDown(){
		m_Candy.transform.parent = transform;
		// Turning off kinematic lets physics drop the candy, now parented to this object instead
		// of _CandyTr.
		m_Candy.rigidbody2D.isKinematic = false;
		StartCoroutine (IE_CandyHide());
	}

	IEnumerator IE_CandyHide(){
		yield return new WaitForSeconds (0.2f);
		TweenAlpha.Begin (m_Candy, 0.5f, 0f);
		// Destroyed 1 s after the fade starts, which is after the 0.5 s fade ends.
		Destroy (m_Candy,1f);

	}

	void RestPlayerState(){
		m_Player.SetActive (true);
		StartCoroutine (IE_Rest ());
	}

	/// <summary>
	/// Re-enables the parent's _EatCottonCandy and resets its passive trigger, so eating can start
	/// again.
	/// </summary>
	IEnumerator IE_Rest(){
		yield return new WaitForSeconds (0.1f);
		m_PlayerEatCottonCandy._EatCottonCandy.SetActive(true);


		m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
		m_PlayerControl._State = Player_Controller.State.Stop;
		m_PlayerControl._Left = false;
		m_PlayerControl._Right = false;

		m_PlayerEatCottonCandy.m_OpenPassiveTrigger = true;
		Destroy (gameObject);
	}
}
