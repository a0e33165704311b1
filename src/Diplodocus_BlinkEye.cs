/*
 * Caches the Animator and hands App.MgrTool.RandomMethod a callback that replays
 * Diplodocus_BlinkEye, with the bounds 3 and 5.
 */
using UnityEngine;

public class Diplodocus_BlinkEye : MonoBehaviour {


    Animator _BlickEyeAni;

	void Start () {

        _BlickEyeAni = this.GetComponent<Animator>();
        App.MgrTool.RandomMethod( this.gameObject, () =>
         {

             _BlickEyeAni.Play( "Diplodocus_BlinkEye" );

         }, 3f, 5f );
	
	}
	
}
