/*
 * Fades every object in _Shells to fully transparent over half a second.
 */
using UnityEngine;

public class ShellHide : MonoBehaviour {

    public GameObject[] _Shells;


    public void ShellHideEvent()
    {
        for (int i = 0; i < _Shells.Length; i ++)
        {
            TweenAlpha.Begin( _Shells[i] , 0.5f , 0f );
        }
    }

}
