/*
 * BornFish loads a fish prefab, sets its local position to _BornTr's, faces it by isLeftMove,
 * picks a random sorting order and turns it toward _TargetTr. IE_Move then swims it to the target,
 * pauses, flips it and swims it back before unloading it. m_Fish holds the latest fish, which
 * IE_Move reads.
 */
using UnityEngine;
using System.Collections;

public class YellowFishEvent : MonoBehaviour {

    public Transform _BornTr;
    public Transform _TargetTr;
    public bool isLeftMove;
    public float _MoveTime = 1f;

    private GameObject m_Fish;
    private Animator m_FishAni;

    /// 鱼出生
    public void BornFish()
    {
        App.MgrPrefab.Create(gameObject, "YellowFish Load", delegate(GameObject fish)
        {
            m_Fish = fish;
            m_FishAni = m_Fish.GetComponent<Animator>();
            m_Fish.transform.localPosition = _BornTr.localPosition;

            if (isLeftMove)
            {
                m_Fish.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else {
                m_Fish.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            // Integer Random.Range excludes the top, so the order is 8 to 12.
            int order = Random.Range(8,13);
            m_Fish.GetComponent<SpriteRenderer>().sortingOrder = order;

            // Angle of the fish-to-target offset measured from the y axis; for a target up and
            // right at 45 degrees, atan2(-1, -1) gives -135, so the fish turns to z 45.
            float y = Mathf.Atan2(m_Fish.transform.position.x - _TargetTr.position.x, m_Fish.transform.position.y - _TargetTr.position.y) * 180 / Mathf.PI;
            if (y < 0)
            {
                iTween.RotateTo(m_Fish, new Vector3(0f,0f, -y-90f), 0.2f);
            }
            else
            {
                iTween.RotateTo(m_Fish, new Vector3(0f,0f, 90f-y), 0.2f);
            }

            StartCoroutine(IE_Move());
        }, PrefabFrom.Auto);
    }

    /// 鱼游动及旋转
    IEnumerator IE_Move()
    {
        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(m_Fish, _MoveTime, _TargetTr.localPosition,false);

        // Adds a pause of 0.3, 0.4 or 0.5 s after the move.
        float _time = Random.Range(3, 6) * 0.1f;
        yield return new WaitForSeconds(_MoveTime + _time);
        m_FishAni.Play("YellowFish_TurnAround");
        yield return new WaitForSeconds(0.1f);
        if (isLeftMove)
        {
            m_Fish.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            m_Fish.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        TweenPosition.Begin(m_Fish, _MoveTime, _BornTr.localPosition,false);
        yield return new WaitForSeconds(_MoveTime);
   
        App.MgrPrefab.Unload (m_Fish,0f);
    }
}
