/*
 * Loops a fish along a path between four points. Start launches IE_FishSwim, which tweens the fish
 * through _Points, mirrors it with localScale, and restarts itself at the end.
 */
using UnityEngine;
using System.Collections;

public class HomePage_Fish : MonoBehaviour {

    public GameObject _Fish;
    public Transform[] _Points;

    
    Animator _FishAni;

	
	void Start ()
    {
        _FishAni = _Fish.GetComponent<Animator>();

	    StartCoroutine(IE_FishSwim());

	}

    /// <summary>
    /// Needs at least four _Points. Each wait covers the tween before it, so one move ends before
    /// the next starts. The fish swims to point 1, darts 2, 3, 2, 3, returns to 1, turns and heads
    /// to point 0, which makes one pass take 5.35 s.
    /// </summary>
    IEnumerator IE_FishSwim()
    {
        yield return new WaitForSeconds(1f);

        TweenPosition.Begin(_Fish,1.5f, _Points[1].localPosition);

        yield return new WaitForSeconds(2f);

        TweenPosition.Begin(_Fish, 0.3f, _Points[2].localPosition);

        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(_Fish, 0.15f, _Points[3].localPosition);

        yield return new WaitForSeconds(0.15f);
        TweenPosition.Begin(_Fish, 0.15f, _Points[2].localPosition);

        yield return new WaitForSeconds(0.15f);
        TweenPosition.Begin(_Fish, 0.15f, _Points[3].localPosition);

        yield return new WaitForSeconds(0.15f);
        TweenPosition.Begin(_Fish, 0.3f, _Points[1].localPosition);

        yield return new WaitForSeconds(0.3f);
        _FishAni.Play("YellowFish_TurnAround");

        yield return new WaitForSeconds(0.1f);

        _Fish.transform.localScale = new Vector3(1f, 1f, 1f);
        TweenPosition.Begin(_Fish, 1f, _Points[0].localPosition);

        yield return new WaitForSeconds(1.2f);
        _Fish.transform.localScale = new Vector3(-1f, 1f, 1f);

        StartCoroutine(IE_FishSwim());
    }

	
}
