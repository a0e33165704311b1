/*
 * On each physics step while _Open is set, stacks the _Springs pieces evenly above _SpringLow
 * according to the gap to _SpringTop, and tilts them alternately to form a zig-zag coil.
 */
using UnityEngine;

public class springEvent : MonoBehaviour {

    public GameObject _SpringTop;
    public GameObject _SpringLow;
    public GameObject[] _Springs;


    private float m_Dis;
    private float m_H;
    public bool _Open = true;


	void FixedUpdate()
	{
        if (_Open == true)
        {
            float _y_high = _SpringTop.transform.localPosition.y;
            float _y_low = _SpringLow.transform.localPosition.y;

            float _y_current = _y_high - _y_low;
            // The spacing is 9/40 of the gap. For example, a gap of 4 gives 0.9, so piece i sits
            // at low + 0.9 × (i + 1).
            m_Dis = Mathf.Abs(_y_current) * 9f / 40f;
            m_H = m_Dis / 2f;
            // The tilt angle in radians comes from half the spacing over 1.2 and is multiplied by
            // 60 to get a rotation. With a spacing of 0.9, atan2(0.45, 1.2) ≈ 0.359, which gives
            // about 21.5.
            float _angel = Mathf.Atan2(m_H , 1.2f );

            for (int i = 0; i < _Springs.Length; i++)
            {
                float _y = _y_low + m_Dis * ( i + 1 );
                _Springs[i].transform.localPosition = new Vector3(0, _y, 0);
                // Even pieces lean one way and odd pieces the other, which produces the zig-zag.
                if (i % 2 == 0)
                {
                    _Springs[i].transform.localRotation = Quaternion.Euler(0,  0 , _angel * 60);
                }
                else if (i % 2 == 1)
                {
                    _Springs[i].transform.localRotation = Quaternion.Euler(0, 0, -_angel * 60);
                }
            }
            _SpringLow.transform.localRotation = Quaternion.Euler(0, 0, -_angel* 60);
        }

	}
}
