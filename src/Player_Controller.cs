/*
 * Drives the player dinosaur with a state machine in _State. On each physics step the state sets
 * movement, animation, the visibility of the leg and head sprites, and the looping sound. Touch
 * callbacks feed the machine: a finger down away from the player and props starts a walk toward
 * that side, and a release stops the walk after a second. Drag callbacks set Drag and DragEnd, and
 * the bridge stones read these states. _Disable and _ControlMode gate input, and _Disable also
 * forces Stop unless the state is DragEnd.
 */
using UnityEngine;
using System.Collections;

public class Player_Controller : MonoBehaviour {

    public enum State
    {
        None,
        Stop,//停
        Drag,//拖拽
        DragEnd,//拖拽結束
        Walk,//走路
        Dive,//跳水
        Surprised,//驚嚇
        Fall,//下降
        FallDown,//落下
    }
    

    public State _State = State.Stop;


    /// <summary>
    /// Chooses between land and swim behaviour while stopped; Start sets LandIdle, and PlayerState,
    /// the idle callback and OnClick read it.
    /// </summary>
    public enum IdleState
    {
        LandIdle,
        SwimIdle,
    }
    [HideInInspector]
    public IdleState _IdleState;



    public enum WalkState
    {
        LandWalk,
        SwimWalk,
    }
    [HideInInspector]
    public WalkState _WalkState;

    public enum ControlMode
    {
        SystemControl,//系統控制
        PlayerControl,//玩家控制
    }
    /// <summary>
    /// Only PlayerControl lets touch, click, drag and the random idle and drag actions act;
    /// IE_AniDelaty checks it again before stopping a walk.
    /// </summary>
    public ControlMode _ControlMode = ControlMode.PlayerControl;



    /// <summary>
    /// Selects which looping sounds run. Stop, Walk and Suprise each pick their own loops, and the
    /// other values silence all three.
    /// </summary>
    public enum PlayerAudio
    {   
        None,
        Stop,
        Drag,
        DragEnd,
        Walk,
        Suprise,
    }
    private PlayerAudio m_PlayerAudio;

    public PlayerAudio _PlayerAudio
    {
        get
        {
            return m_PlayerAudio;
        }
        set
        {
            // PlayerState assigns this every physics step, so the comparison stops loops from
            // being restarted or stopped on each tick. The early returns below skip storing the
            // new value, so the same assignment runs the switch again on the next step.
            if ( value != m_PlayerAudio )
            {
                switch ( value )
                {
                    case PlayerAudio.None:

                        App.MgrAudio.Stop( "water_splash_loop" );
                        App.MgrAudio.Stop( "water_splash_loop2" );
                        App.MgrAudio.Stop( "dino_walking_loop" );
                        break;
                    case PlayerAudio.Stop:

                        // Swimming idle keeps water_splash_loop2 going and starts it only if it is
                        // not already playing; land idle silences all three loops.
                        if ( _IdleState == IdleState.SwimIdle )
                        {
                            App.MgrAudio.Stop( "water_splash_loop" );
                            App.MgrAudio.Stop( "dino_walking_loop" );

                            if ( App.MgrAudio.IsPlaying( "water_splash_loop2" ) )
                            {
                                return;
                            }
                            App.MgrAudio.Play( "water_splash_loop2", true, 1f, 1f );
                        }
                        else
                        {
                            App.MgrAudio.Stop( "water_splash_loop" );
                            App.MgrAudio.Stop( "water_splash_loop2" );
                            App.MgrAudio.Stop( "dino_walking_loop" );
                        }
                        break;
                    case PlayerAudio.Walk:
                        // Stops the other two loops and starts the one for the current walk state;
                        // if that loop already plays, it is left running instead of restarted.
                        if ( _WalkState == WalkState.LandWalk )
                        {
                            if ( App.MgrAudio.IsPlaying( "dino_walking_loop" ) )
                            {
                                App.MgrAudio.Stop( "water_splash_loop" );
                                App.MgrAudio.Stop( "water_splash_loop2" );
                                return;
                            }
                            App.MgrAudio.Stop("water_splash_loop");
                            App.MgrAudio.Stop("water_splash_loop2");
                            App.MgrAudio.Play( "dino_walking_loop", true, 1f, 1f );
                        }
                        else if ( _WalkState == WalkState.SwimWalk )
                        {
                            if ( App.MgrAudio.IsPlaying( "water_splash_loop" ) )
                            {
                                App.MgrAudio.Stop( "dino_walking_loop" );
                                App.MgrAudio.Stop( "water_splash_loop2" );
                                return;
                            }
                            App.MgrAudio.Stop("dino_walking_loop");
                            App.MgrAudio.Stop("water_splash_loop2");
                            App.MgrAudio.Play( "water_splash_loop", true, 1f, 1f );
                        }
                       
                        break;
                    case PlayerAudio.Drag:

                        App.MgrAudio.Stop( "water_splash_loop" );
                        App.MgrAudio.Stop( "water_splash_loop2" );
                        App.MgrAudio.Stop( "dino_walking_loop" );

                        break;
                    case PlayerAudio.DragEnd:

                        App.MgrAudio.Stop( "water_splash_loop" );
                        App.MgrAudio.Stop( "water_splash_loop2" );
                        App.MgrAudio.Stop( "dino_walking_loop" );

                        break;
                    case PlayerAudio.Suprise:

                        App.MgrAudio.Stop( "water_splash_loop" );
                        App.MgrAudio.Stop( "water_splash_loop2" );
                        App.MgrAudio.Stop( "dino_walking_loop" );

                        // Silences the loops, then plays one of three surprise cries at random.
                        PlayerSupriseAudio();
                        break;

                }

            }
            m_PlayerAudio = value;
        }
    }


    public SpriteRenderer _FrontLegSp;
    public SpriteRenderer _HindLegSp;
    public SpriteRenderer _HeadSp;

    /// <summary>
    /// Copied into rigidbody2D.centerOfMass once, in Start.
    /// </summary>
    public Vector2 _CenterOfMass;


    [HideInInspector]
    public Animator _PlayerAnimator;
    /// <summary>
    /// 玩家移動速度
    /// </summary>
    public float _PlayerMoveSpeed = 2f;

    /// <summary>
    /// OnFingerDown sets one direction and clears the other, FixedUpdate clears both while _Disable
    /// is set, and PlayerState tests _Right first.
    /// </summary>
    [HideInInspector]
    public bool _Left;

    [HideInInspector]
    public bool _Right = true;

    /// <summary>
    /// Makes the swimming idle play Swim02 instead of Swim.
    /// </summary>
    [HideInInspector]
    public bool _isDive;

    private Transform m_Transform;

    private SpriteRenderer m_PlayerSp;
    private UIDragObject m_UIDragObject;

    /// <summary>
    /// 可否控制
    /// </summary>
    public bool _CanControl = true;

    /// <summary>
    /// While set, touch input and idle actions are ignored, and FixedUpdate forces Stop (except
    /// DragEnd) and clears both directions.
    /// </summary>
    [HideInInspector]
    public bool _Disable;

   

    void Start()
    {
        m_Transform = this.transform;
        _PlayerAnimator = this.GetComponent<Animator>();

        m_PlayerSp = this.GetComponent<SpriteRenderer>();

       m_UIDragObject = this.GetComponent<UIDragObject>();

        m_Transform.rigidbody2D.centerOfMass = _CenterOfMass;

        _Left = false;
        _Right = true;

        // Start overrides any inspector values for state and direction.
        _State = State.Stop;
        _IdleState = IdleState.LandIdle;
        _WalkState = WalkState.LandWalk;


        //待機隨機動作
        App.MgrTool.RandomMethod( this.gameObject, (float dur) =>
        {
            //眨眼睛
            if ( _Disable == false )
            {
                if ( _State == State.Stop )
                {
                    if ( _IdleState == IdleState.LandIdle )
                    {
                        if ( _ControlMode == ControlMode.PlayerControl )
                        {
                            // Integer Random.Range excludes its maximum, so the roll is 0 to 4. A
                            // roll of 0 blinks, 1 wags the tail with a sound, 3 yawns and 4 calls
                            // with a hum. A roll of 2 does nothing, so one roll in five passes
                            // with no action.
                            int ramdom = UnityEngine.Random.Range( 0, 5 );
                            if ( ramdom == 0 )
                            {
                                _PlayerAnimator.Play( "Player_BlinkEye" );
                            }
                            else if ( ramdom == 1 )
                            {
                                _PlayerAnimator.Play( "Player_WagTail" );
                                App.MgrAudio.Play( "m_aha_2", false, 1f, 1f );
                            }
                            else if ( ramdom == 3 )
                            {
                                _PlayerAnimator.Play( "Player_Yawning" );
                                PlayerIdle_Yawning();
                            }
                            else if ( ramdom == 4 )
                            {
                                _PlayerAnimator.Play( "Player_MouthCall" );
                                PlayerIdle_WagTail();
                            }
                        }


                    }
                }


            }

        }, 4f, 7f );


        //拖拽
        App.MgrTool.RandomMethod( this.gameObject, (float dur) =>
        {

            if ( _State == State.Drag && _ControlMode == ControlMode.PlayerControl )
            {
                // Range(2, 5) yields 2, 3 or 4, matching DragIdle02 to DragIdle04; rolls of 2 and
                // 4 also play a random hum.
                int dragidle = UnityEngine.Random.Range( 2, 5 );

                if ( dragidle == 2 || dragidle == 4 )
                {
                    Player_EnAudio();
                }

                _PlayerAnimator.Play( "DragIdle0" + dragidle );
            }


        }, 2f, 4f );


    }



    /// <summary>
    /// 按下
    /// </summary>
    /// <param name="e"></param>
	void OnFingerDown ( FingerDownEvent e)
    {

        if ( _Disable == false )
        {
            if ( _ControlMode == ControlMode.PlayerControl )
            {

                // Refreshes UICamera.hoveredObject before reading it, so a touch on a Prop or on
                // the player itself does not start a walk.
                UICamera.GetHoverdObject();
                if ( UICamera.hoveredObject.tag == "Prop" || UICamera.hoveredObject.tag == "Player" )
                {
                    return;
                }

                if ( _State == State.Stop || _State == State.Walk )
                {
                    // Cancels a pending IE_AniDelaty, so a new touch within a second of the last
                    // release keeps the player walking instead of stopping it.
                    this.StopAllCoroutines();

                    // Compares in screen space: a touch left of the player's screen x walks left,
                    // and any other touch, including one at the same x, walks right.
                    Vector3 playerPos = Camera.main.WorldToScreenPoint( m_Transform.position );

                    if ( e.Position.x < playerPos.x )
                    {
                        _Left = true;
                        _Right = false;
                        _State = State.Walk;


                    }
                    else
                    {
                        _Left = false;
                        _Right = true;
                        _State = State.Walk;
                    }

                }



            }
        }
    }
   

    /// <summary>
    /// 放開
    /// </summary>
    /// <param name="e"></param>
	void OnFingerUp ( FingerUpEvent e)
    {

        if ( _Disable == false )
        {
            if ( _ControlMode == ControlMode.PlayerControl )
            {

                // With _CanControl false the release is ignored, and a walk continues until
                // something else changes the state.
                if ( _CanControl == true )
                {
                    if ( _State == State.Walk )
                    {

                        StartCoroutine( IE_AniDelaty() );
                        

                    }
                }
                else
                {
                    return;
                }



            }
        }
    }

    IEnumerator IE_AniDelaty()
    {

        // Rechecks mode and state after the delay, so a drag or another change made during that
        // second is not overwritten by Stop.
        yield return new WaitForSeconds( 1f );
        if ( _ControlMode == ControlMode.PlayerControl )
        {
            if ( _State == State.Walk )
            {
                _PlayerAnimator.Play( "Idle" );
                _State = State.Stop;

            }
        }
    }



    /// <summary>
    /// 點擊
    /// </summary>
    void OnClick ()
    {
        if ( _ControlMode == ControlMode.PlayerControl )
        {

            if ( _Disable == false )
            {
                if ( _State == State.Stop )
                {
                    // Taps do nothing while the player is swimming; on land, a stopped player hums
                    // and plays the mouth-call animation.
                    if ( _IdleState == IdleState.SwimIdle || _WalkState == WalkState.SwimWalk )
                    {
                        return;
                    }

                    Player_EnAudio();
                    _PlayerAnimator.Play( "Player_MouthCall" );
   
                }


            }
        }

    }

    /// <summary>
    /// 拖拽開始
    /// </summary>
    void OnDragStart ()
    {
        if ( _ControlMode == ControlMode.PlayerControl )
        {

            // m_UIDragObject._Move gates dragging, and sorting order 200 raises the body and its
            // parts above the scene while the player is held.
            if ( m_UIDragObject._Move == true )
            {
                ChangePlayerSprierLayer( 200 );
                _State = State.Drag;
                _PlayerAnimator.Play( "Drag" );
            }

        }

    }

    /// <summary>
    /// 拖拽中
    /// </summary>
    /// <param name="delat"></param>
    void OnDrag ( Vector2 delat )
    {
        if ( _ControlMode == ControlMode.PlayerControl )
        {
            if ( m_UIDragObject._Move == true )
            {
                _State = State.Drag;
            }

        }
    }

   public void OnDragEnd()
    {

        if ( _ControlMode == ControlMode.PlayerControl )
        {
            // DragEnd stays until another script changes it: OnFingerDown acts only in Stop or
            // Walk, and FixedUpdate keeps DragEnd even while disabled.
            this.StopAllCoroutines();
            _State = State.DragEnd;
            ChangePlayerSprierLayer( 200 );
        }


    }

    //fixedupdate
    void FixedUpdate ()
    {

        // PlayerState runs before the disable check, so on the step _Disable turns on the old
        // state acts once more; Stop applies from the next step.
        PlayerState();

        //停用狀態下
        if ( _Disable )
        {
            if ( _State != State.DragEnd )
            {
                _State = State.Stop;
            }
            
            _Left = false;
            _Right = false;
        }


    }

    /// <summary>
    /// 歪斜旋轉修正
    /// </summary>
    void CorrectionRotate()
    {

        // eulerAngles.z runs from 0 to 360: a tilt past -60 reads between 180 and 300.
        if ( m_Transform.transform.localRotation.eulerAngles.z > 60f && m_Transform.transform.localRotation.eulerAngles.z <= 180f )
        {
            // Clamps the tilt to plus or minus 60 degrees. For example, 75 becomes 60 and 250
            // (that is, -110) becomes -60, while 0 to 60 and 300 to 360 stay unchanged.
            m_Transform.transform.localRotation = Quaternion.Euler( 0f, 0f, 60f );
        }
        else if ( m_Transform.transform.localRotation.eulerAngles.z > 180f && m_Transform.transform.localRotation.eulerAngles.z < 300f )
        {
            m_Transform.transform.localRotation = Quaternion.Euler( 0f, 0f, -60f );
        }

    }

    /// <summary>
    /// 玩家狀態
    /// </summary>
    void PlayerState()
    {
        // Called every physics step from FixedUpdate, so each case reapplies its animation, sprite
        // visibility and audio value on every tick.
        switch ( _State )
        {
            case State.None:
                
                ShowSpriter( true );
                break;
            case State.Stop:

                _PlayerAudio = PlayerAudio.Stop;

                // The separate front-leg, hind-leg and head sprites show only when swimming or in
                // None; the land states hide them.
                if ( _IdleState == IdleState.SwimIdle )
                {
                    if ( _isDive == false )
                    {
                        _PlayerAnimator.Play( "Swim" );
                        ShowSpriter( true );
                    }
                    else
                    {
                        _PlayerAnimator.Play( "Swim02" );
                        ShowSpriter(true);
                    }

                }
                else
                {
                    ShowSpriter( false );
                }

          

                break;
            case State.Drag:
                _PlayerAudio = PlayerAudio.Drag;

                ShowSpriter( false );

                break;
            case State.DragEnd:

                _PlayerAudio = PlayerAudio.DragEnd;


                _PlayerAnimator.Play( "DragIdle01" );

                ShowSpriter( false );

                break;
            case State.Walk:

                if ( _Right )
                {
                    m_Transform.localScale = new Vector3( 1f, 1f, 1f );
                    // Translate moves in local space, so the step follows the body's tilt; at
                    // speed 2 and a 0.02 s fixed step it covers 0.04 units per tick.
                    m_Transform.Translate( Vector3.right * _PlayerMoveSpeed * Time.fixedDeltaTime );
                    if ( _WalkState == WalkState.LandWalk )
                    {
                        _PlayerAnimator.Play( "LandWalk" );
                        ShowSpriter( false );

                    }
                    else if ( _WalkState == WalkState.SwimWalk )
                    {
                        _PlayerAnimator.Play( "Swim" );
                        ShowSpriter( true );
                    }

                }
                else if ( _Left )
                {
                    m_Transform.localScale = new Vector3( -1f, 1f, 1f );
                    m_Transform.Translate( -Vector3.right * _PlayerMoveSpeed * Time.fixedDeltaTime );
                    if ( _WalkState == WalkState.LandWalk )
                    {
                        _PlayerAnimator.Play( "LandWalk" );
                        ShowSpriter( false );

                    }
                    else if ( _WalkState == WalkState.SwimWalk )
                    {
                        _PlayerAnimator.Play( "Swim" );
                        ShowSpriter( true );

                    }
                }

                _PlayerAudio = PlayerAudio.Walk;
                // The setter ignores a repeated Walk, so this per-step call is what switches loops
                // when the walk changes between land and swim.
                PlayerWalkAudio();
                
                break;
                
            case State.Fall:
                _PlayerAnimator.Play( "Fall" );
                break;
            // Leaves the animation and the sprites exactly as they are.
            case State.FallDown:

                break;
            case State.Surprised:
                _PlayerAudio = PlayerAudio.Suprise;
                _PlayerAnimator.Play( "Surprised" );

              break;

            case State.Dive:

               _PlayerAnimator.Play("Dive");
               ShowSpriter(false);

                break;
        }
    }




    /// <summary>
    /// SpriterFrontLeg顯示
    /// </summary>
    void ShowSpriter ( bool isShow )
    {
        _FrontLegSp.enabled = isShow;
        _HindLegSp.enabled = isShow;
        _HeadSp.enabled = isShow;
    }

    /// <summary>
    /// 更改所有圖層
    /// </summary>
    /// <param name="spriterLayer"></param>
    public void ChangePlayerSprierLayer ( int spriterLayer )
    {
        // Keeps the parts ordered around the body, with the front leg and head one above and the
        // hind leg one below; 200 gives 201, 199 and 201.
        m_PlayerSp.sortingOrder = spriterLayer;
        _FrontLegSp.sortingOrder = spriterLayer + 1;
        _HindLegSp.sortingOrder = spriterLayer - 1;
        _HeadSp.sortingOrder = spriterLayer + 1;

    }

    /// <summary>
    /// 玩家等待搖尾巴聲音
    /// </summary>
    public void PlayerIdle_WagTail()
    {
        // Range(0, 2) yields 0 or 1, so each of the two clips is picked with equal chance.
        int ramdom = UnityEngine.Random.Range( 0, 2 );

        if ( ramdom == 0 )
        {
            App.MgrAudio.Play( "heheng_1", false, 1f, 1f );
        }    
        else if ( ramdom == 1 )
        {
            App.MgrAudio.Play( "heheng_2", false, 1f, 1f );
        }


    }


    /// <summary>
    /// 玩家嗯嗯音效
    /// </summary>
    void Player_EnAudio()
    {

        // Range(0, 3) yields 0, 1 or 2, which map to en_1, en_3 and en_4.
        int ramdom = UnityEngine.Random.Range( 0, 3 );
        if ( ramdom == 0 )
        {
            App.MgrAudio.Play( "en_1", false, 1f, 1f );
        }    
        else if(ramdom == 1)
        {
            App.MgrAudio.Play("en_3", false, 1f, 1f);
        }
        else if(ramdom == 2)
        {
            App.MgrAudio.Play("en_4", false, 1f, 1f);
        }


    }

    /// <summary>
    /// 玩家下降音效
    /// </summary>
    void PlayerFallAudio()
    {
        App.MgrAudio.Play( "m_aha_6", false, 1f, 1f );
    }

    /// <summary>
    /// 玩家打哈欠音效
    /// </summary>
    void PlayerIdle_Yawning()
    {
        int ramdom = UnityEngine.Random.Range( 0, 3 );

        if ( ramdom == 0 )
        {
            App.MgrAudio.Play( "haqian_1", false, 1f, 1f );
        }
        else if ( ramdom == 1 )
        {
            App.MgrAudio.Play( "haqian_2", false, 1f, 1f );
        }else if(ramdom == 2)
        {
            App.MgrAudio.Play("haqian_3", false, 1f, 1f);
        }
    }

    void PlayerSupriseAudio()
    {
        int ramdom = UnityEngine.Random.Range( 0, 3 );

        if ( ramdom == 0 )
        {
            App.MgrAudio.MultPlay( "a01", 1f, 1f );
        }
        else if ( ramdom == 1 )
        {
            App.MgrAudio.MultPlay( "a02", 1f, 1f );
        }
        else if ( ramdom == 2 )
        {
            App.MgrAudio.MultPlay( "a03", 1f, 1f );
        }
    }

    void PlayerSupriseLandAudio()
    {

        // Starts jump_land 0.8 s into the clip by setting the time on the returned object.
        App.MgrAudio.Play( "jump_land", false, 1f, 1f ).time = 0.8f;

    }

    void DivingAudio()
    {
        App.MgrAudio.Play( "diving_loop", true, 1f, 1f );
    }

    /// <summary>
    /// Repeats the Walk branch of the _PlayerAudio setter without its change check, so it runs on
    /// every walking step; the IsPlaying checks keep the active loop from restarting.
    /// </summary>
    void PlayerWalkAudio()
    {
        if ( _WalkState == WalkState.LandWalk )
        {
            if ( App.MgrAudio.IsPlaying( "dino_walking_loop" ) )
            {
                App.MgrAudio.Stop( "water_splash_loop" );
                App.MgrAudio.Stop( "water_splash_loop2" );
                return;
            }
            App.MgrAudio.Stop( "water_splash_loop" );
            App.MgrAudio.Stop( "water_splash_loop2" );
            App.MgrAudio.Play( "dino_walking_loop", true, 1f, 1f );
        }
        else if ( _WalkState == WalkState.SwimWalk )
        {
            if ( App.MgrAudio.IsPlaying( "water_splash_loop" ) )
            {
                App.MgrAudio.Stop( "dino_walking_loop" );
                App.MgrAudio.Stop( "water_splash_loop2" );
                return;
            }
            App.MgrAudio.Stop( "dino_walking_loop" );
            App.MgrAudio.Stop( "water_splash_loop2" );
            App.MgrAudio.Play( "water_splash_loop", true, 1f, 1f );
        }
    }

}
