/*
 * Plays "Leaves_Flap" at speed 1.3 on each animator in _Leaves, in array order, with a short
 * random pause before each one. OpenLeavesAni is the entry point.
 */
using UnityEngine;
using System.Collections;

public class LeavesEvent : MonoBehaviour
{
    public Animator[] _Leaves;
    
    public void OpenLeavesAni() {
        StartCoroutine(IE_Delaty());
    }

    IEnumerator IE_Delaty() {
        for (int i = 0; i < _Leaves.Length; i++) {
            // Integer Random.Range excludes its max, so this gives 1 or 2, that is a 0.1 s or 0.2
            // s pause; four leaves take 0.4 to 0.8 s in all.
            float delat = Random.Range(1, 3) * 0.1f;
            yield return new WaitForSeconds(delat);
            _Leaves[i].speed = 1.3f;
            _Leaves[i].Play("Leaves_Flap");
        }
    }
}
