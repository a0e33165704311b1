using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour {

    public GameObject _Logo;

    public string _NextLevelName;
   

    bool _CanControl = true;
	// Use this for initialization
	void Start () {
        // The level loads after 2.5 seconds, or sooner on a tap; the flag lets only the first of
        // the two load it.
        StartCoroutine( IE_LogoAni() );

        UIEventListener.Get( this.gameObject ).onPress += ( go, down ) =>
         {

             if ( down )
             {
                 if ( _CanControl )
                 {
                     App.MgrLevel.Load( _NextLevelName, 0f, LoadType.StreamAsync );
                     _CanControl = false;
                 }
             }

         };

	}


    /// <summary>
    /// 停滯等待一下
    /// </summary>
    IEnumerator IE_LogoAni()
    {
        yield return new WaitForSeconds( 2.5f );
        if ( _CanControl )
        {
            App.MgrLevel.Load( _NextLevelName, 0f, LoadType.StreamAsync );
            _CanControl = false;
        }
        


    }
	
}
