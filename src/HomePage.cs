/*
 * Runs the title screen. Awake shows the Chinese title only when the system language is Chinese.
 * Start plays the looping music, passes an eye-animation callback to App.MgrTool.RandomMethod, and
 * loads _NextLevelName when _Button is first pressed.
 */
using UnityEngine;

public class HomePage : MonoBehaviour {

    public GameObject _Eye;
    public GameObject _Button;

    public GameObject _EnglishTitle;
    public GameObject _ChineseTitle;

    public string _NextLevelName;
    Animator _EyeAni;

    

    bool _CanControl = true;

    void Awake()
    {


        if ( Application.systemLanguage == SystemLanguage.Chinese )
        {
            _EnglishTitle.SetActive( false );
            _ChineseTitle.SetActive( true );
        }else
        {
            _EnglishTitle.SetActive( true );
            _ChineseTitle.SetActive( false );
        }



    }

    void Start()
    {
        _EyeAni = _Eye.GetComponent<Animator>();
        App.MgrAudio.Play("amusement-park_loop1", true, 1f, 1f);

        App.MgrTool.RandomMethod( _Eye, () =>
          {

              _EyeAni.Play( "Eye" );

          }, 2f, 5f );


        UIEventListener.Get( _Button ).onPress += ( go, down ) =>
         {
             if ( down )
             {
                 // Clearing the flag on the first press stops repeated presses from replaying the
                 // sound, shaking the button or calling Load again.
                 if ( _CanControl )
                 {
                     _CanControl = false;
                     App.MgrAudio.Play("play_press", false, 1f, 1f);
                     App.MgrTool.TweenShake( _Button, 0f );
                     App.MgrLevel.Load( _NextLevelName, 1f, LoadType.LoadingCacheStreamFadeAsync );
                 }

             }
         };

    }



}
