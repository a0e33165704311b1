/*
 * Spins the gear about its z axis at 20 degrees per second while it is visible, and plays a
 * looping gear sound only during that time.
 */
using UnityEngine;

public class GearRotate : MonoBehaviour {

	private bool m_Open;


	/// <summary>
	/// Starts or stops the sound only on a change, so the loop is not restarted every physics step.
	/// </summary>
	public bool _Open {
		set{
			if(value != m_Open){
				if(value == false){
					if(App.MgrAudio.IsPlaying("small_gear_loop")){
						App.MgrAudio.Stop("small_gear_loop");
					}
				}
				else{
					App.MgrAudio.Play("small_gear_loop",true,1f,1f);
				}
				m_Open = value;
			}
		}
		get{return m_Open;}
	}



	private float m_RotateSpeed = 20f;

	void FixedUpdate () {
		if(renderer.isVisible){
			_Open = true;
			transform.Rotate(Vector3.forward * m_RotateSpeed * Time.fixedDeltaTime, Space.Self);
		}else{
			_Open = false;
		}
	}
}
