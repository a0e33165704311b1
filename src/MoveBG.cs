/*
 * Keeps two background copies leapfrogging around the camera. Once the camera's x passes beyond
 * both of them, whichever is farther from the camera is moved m_Space beyond the nearer one, on
 * the camera's side. Distance uses full 3D positions, while the move writes localPosition with y
 * and z set to 0.
 */
using UnityEngine;

public class MoveBG : MonoBehaviour 
{
	public Transform _CameraTra;
	
	public GameObject _Background01;
	public GameObject _Background02;
	
	public float m_Space = 156f;
	

    // Update is called once per frame
    void Update()
    {
		if(_CameraTra.position.x < _Background01.transform.position.x)
		{
			if(_CameraTra.position.x < _Background02.transform.position.x)
			{
				float _s1 = Vector3.Distance(_CameraTra.position,_Background01.transform.position);
				float _s2 = Vector3.Distance(_CameraTra.position,_Background02.transform.position);
				// Example with m_Space 156: backgrounds at x 0 and 156, camera at -10; s1 is 10
				// and s2 is 166, so background 2 jumps to -156. Equal distances move neither.
				if(Mathf.Abs(_s1) > Mathf.Abs(_s2))
				{
					_Background01.transform.localPosition = new Vector3(_Background02.transform.localPosition.x-m_Space,0,0);
				}
				else if(Mathf.Abs(_s1) < Mathf.Abs(_s2))
				{
					_Background02.transform.localPosition = new Vector3(_Background01.transform.localPosition.x-m_Space,0,0);
				}
			}
		}
		
		if(_CameraTra.position.x > _Background01.transform.position.x)
		{
			if (_CameraTra.position.x > _Background02.transform.position.x)
			{
				float _s1 = Vector3.Distance(_CameraTra.position,_Background01.transform.position);
				float _s2 = Vector3.Distance(_CameraTra.position,_Background02.transform.position);
					if(Mathf.Abs(_s1) > Mathf.Abs(_s2))
					{
						_Background01.transform.localPosition = new Vector3(_Background02.transform.localPosition.x+m_Space,0,0);
					}
					else if(Mathf.Abs(_s1) < Mathf.Abs(_s2))
					{
						_Background02.transform.localPosition = new Vector3(_Background01.transform.localPosition.x+m_Space,0,0);
					}
			}
		}
		
		
	}
}
