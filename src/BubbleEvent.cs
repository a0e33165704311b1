/*
 * Spawns a short burst of bubble copies at this object's position after a random start delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleEvent : MonoBehaviour
{

    public int _BubbleNumber = 4;
    public float _Dur = 0.2f;
    public GameObject _Bubble;

    int m_DelatTime;
    float m_RandomScale;

    void Start()
    {

        // This is the integer overload of Random.Range, so the delay is 0, 1, 2 or 3 whole
        // seconds.
        m_DelatTime = Random.Range(0, 4);
        StartCoroutine(IE_BubbleDelat());
    }



    IEnumerator IE_BubbleDelat()
    {

        yield return new WaitForSeconds(m_DelatTime);
        for (int i = 0; i < _BubbleNumber; i++)
        {
            // Each bubble waits _Dur first, so the first one appears _Dur after the delay.
            yield return new WaitForSeconds(_Dur);
            GameObject go = Instantiate(_Bubble) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
        }


    }
}
