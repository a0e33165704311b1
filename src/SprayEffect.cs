/*
 * Each method lets one spray object fall under physics by making its Rigidbody2D non-kinematic,
 * and plays its splash sound.
 */
using UnityEngine;

public class SprayEffect : MonoBehaviour {

    public GameObject _Left;
    public GameObject _Right;

    /// 右边喷泉
    public void RightSprayEffect()
    {
        _Right.rigidbody2D.isKinematic = false;
        App.MgrAudio.Play("water-splash_out", false, 1f, 1f);
    }

    /// 左边喷泉
    public void LeftSprayEffect()
    {
        _Left.rigidbody2D.isKinematic = false;
        App.MgrAudio.Play("water-splash_in", false, 1f, 1f);
    }
}
