/*
 * Drives the player's physics and state from trigger contacts. Entering Floor, False_Floor or
 * Water after a fast fall makes the player solid and plays a landing. Staying in Floor or Water
 * sets gravity, speed and land or swim states every physics step, and leaving Water restores its
 * physics mode. An Up trigger during DragEnd holds an upward velocity, with m_IsBounce limiting
 * the release sound to once until a later entry resets it. ChangePlayerSpriter keeps the sprite
 * parts layered around one sorting order.
 */
using UnityEngine;


public class PlayerCollisionEvent : MonoBehaviour {

    public GameObject _Player;

    private UIDragObject m_UIDragObject;
    private Player_Controller m_PlayerController;

    /// <summary>
    /// Vertical speed written every step while the player stays in an Up trigger during DragEnd;
    /// the horizontal velocity is zeroed at the same moment.
    /// </summary>
    public float _UpSpeed = 11f;

    /// <summary>
    /// True allows one release sound. It is cleared after the first Up contact and set true again
    /// on entering Floor with no drag move, False_Floor during DragEnd, or Water with no drag move.
    /// </summary>
    private bool m_IsBounce = true;

	void Start () {
        // Both lookups need to succeed, because every trigger callback dereferences these fields.
        m_UIDragObject = _Player.GetComponent<UIDragObject>();
        m_PlayerController = _Player.GetComponent<Player_Controller>();
	}

    

    void OnTriggerStay2D(Collider2D other)
    {

        // A disabled controller skips the Floor and Water handling, but the Up check below still
        // runs.
        if (!m_PlayerController._Disable)
        {
            if (other.tag == "Floor" && m_PlayerController._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_PlayerController._CanControl = true;
                if (m_PlayerController._State != Player_Controller.State.Drag)
                {
                    _Player.rigidbody2D.fixedAngle = false;
                    _Player.rigidbody2D.gravityScale = 4f;
                    m_PlayerController._PlayerMoveSpeed = 4;
                    // With exactly one touch, touching a Prop or the Player returns from the whole
                    // method, which also skips the Water and Up checks in this call. Zero or
                    // several touches take the idle branch.
                    if (FingerGestures.Touches.Count == 1)
                    {
                        if (UICamera.currentObject.tag == "Prop" || UICamera.currentObject.tag == "Player")
                        {
                            return;
                        }
                        if (m_PlayerController._State == Player_Controller.State.Walk)
                        {
                            m_PlayerController._WalkState = Player_Controller.WalkState.LandWalk;
                            // Downward push of 20 times the mass, for example 40 for a mass of 2.
                            _Player.rigidbody2D.AddForce(Vector3.down * _Player.rigidbody2D.mass * 20f);
                        }
                    }
                    else
                    {
                        m_PlayerController._IdleState = Player_Controller.IdleState.LandIdle;
                        _Player.rigidbody2D.AddForce(Vector3.down * _Player.rigidbody2D.mass * 20f);
                    }
                }
                else
                {
                    // While dragged, the body goes to order 200, with the parts at 201 and 199.
                    ChangePlayerSpriter(200);
                }

            }

            if (other.tag == "Water" && m_PlayerController._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                m_PlayerController._CanControl = true;
                if (m_PlayerController._State != Player_Controller.State.Drag)
                {
                    _Player.rigidbody2D.fixedAngle = false;
                    _Player.rigidbody2D.gravityScale = 1.2f;
                    if (FingerGestures.Touches.Count == 1)
                    {
                        if (UICamera.currentObject.tag == "Prop" || UICamera.currentObject.tag == "Player")
                        {
                            return;
                        }
                        if (m_PlayerController._State == Player_Controller.State.Walk)
                        {
                            // Makes the first three Collider2D components solid, so _Player needs
                            // at least three of them or the index throws.
                            for (int i = 0; i < 3; i++)
                            {
                                _Player.GetComponents<Collider2D>()[i].isTrigger = false;
                            }
                            m_PlayerController._WalkState = Player_Controller.WalkState.SwimWalk;
                            m_PlayerController._PlayerMoveSpeed = 2f;
                        }
                    }
                    else
                    {
                        m_PlayerController._IdleState = Player_Controller.IdleState.SwimIdle;
                    }
                }
                else
                {
                    // While dragged through water, the water switches to Animation with physics
                    // off; exit and entry can switch it back to Interaction.
                    Water tempWater = other.GetComponent<Water>();
                    tempWater._UsePhysics = false;
                    tempWater._Type = Water.Type.Animation;
                }
            }
        }



        // Only DragEnd counts here; the velocity is overwritten on every stay step, so the rise
        // speed stays constant inside the trigger.
        if (other.tag =="Up" && m_PlayerController._State == Player_Controller.State.DragEnd)
        {
            ChangePlayerSpriter(200);
            _Player.transform.rigidbody2D.velocity = new Vector2(0, _UpSpeed);

            if (m_IsBounce)
            {
                BounceAudio();
                m_IsBounce = false;
            }

        }

    }


    void BounceAudio()
    {
        // Range(0, 4) returns 0 to 3, one value per release clip.
        int n = UnityEngine.Random.Range(0, 4);
        if (n == 0)
        {
            App.MgrAudio.Play("release_1", false);
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("release_2", false);
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("release_3", false);
        }
        else if (n == 3)
        {
            App.MgrAudio.Play("release_4", false);
        }
    }


    void OnTriggerExit2D(Collider2D other)
    {
        // Skipped during DragEnd. Otherwise speed goes back to the land value 4 and the water
        // resumes physics, with a splash only when not dragged.
        if (other.tag == "Water" && m_PlayerController._State != Player_Controller.State.DragEnd)
        {
            m_PlayerController._PlayerMoveSpeed = 4;
            m_PlayerController._isDive = false;

            Water tempWater = other.GetComponent<Water>();
            tempWater._UsePhysics = true;
            tempWater._Type = Water.Type.Interaction;

            if (m_PlayerController._State != Player_Controller.State.Drag)
            {
                App.MgrAudio.Play("water-splash_out", false);
            }
            
        }

        // Restores land gravity on leaving a floor unless the player is being dragged.
        if (other.tag == "Floor" && m_PlayerController._State != Player_Controller.State.Drag)
        {
            _Player.rigidbody2D.gravityScale = 4;
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Floor" && m_UIDragObject._IsMove == false)
        {
            m_PlayerController._CanControl = true;
            m_IsBounce = true;
            // A hard landing needs a downward speed above 3: y = -5 plays FallDown and stops the
            // player, while y = -2 only enables control.
            if(_Player.rigidbody2D.velocity.y < -3)
            {
                for (int i = 0; i < 3; i++)
                {
                    _Player.GetComponents<Collider2D>()[i].isTrigger = false;
                }
                _Player.rigidbody2D.gravityScale = 4;
                ChangePlayerSpriter(50);
                m_PlayerController._PlayerAnimator.Play("FallDown");
                App.MgrAudio.Play("dino_down", false);
                m_PlayerController._State = Player_Controller.State.Stop;
                m_PlayerController._IdleState = Player_Controller.IdleState.LandIdle;
                m_PlayerController._WalkState = Player_Controller.WalkState.LandWalk;
                _Player.rigidbody2D.fixedAngle = false;
            }
        }

        // Handled only during DragEnd; unlike Floor, it uses water gravity 1.2 and clears
        // isKinematic.
        if (other.tag == "False_Floor" && m_PlayerController._State == Player_Controller.State.DragEnd)
        {
            m_IsBounce = true;
            if (_Player.rigidbody2D.velocity.y < -3)
            {
                m_PlayerController._CanControl = true;
                for (int i = 0; i < 3; i++)
                {
                    _Player.GetComponents<Collider2D>()[i].isTrigger = false;
                }
                _Player.rigidbody2D.gravityScale = 1.2f;
                _Player.rigidbody2D.isKinematic = false;
                _Player.rigidbody2D.fixedAngle = false;
                m_PlayerController._PlayerAnimator.Play("FallDown");
                App.MgrAudio.Play("dino_down", false);
                m_PlayerController._State = Player_Controller.State.Stop;
                m_PlayerController._IdleState = Player_Controller.IdleState.LandIdle;
                m_PlayerController._WalkState = Player_Controller.WalkState.LandWalk;
                ChangePlayerSpriter(50);
            }
        }

        if (other.tag == "Water" && m_UIDragObject._IsMove == false)
        {
            m_IsBounce = true;
            Water tempWater = other.GetComponent<Water>();
            tempWater._UsePhysics = true;
            tempWater._Type = Water.Type.Interaction;
            // The water threshold is lower than the floor's: y = -2.5 counts here but not on
            // Floor.
            if (_Player.rigidbody2D.velocity.y < -2)
            {
                m_PlayerController._CanControl = true;
                _Player.rigidbody2D.gravityScale = 1.2f;
                ChangePlayerSpriter(50);
                m_PlayerController._IdleState = Player_Controller.IdleState.SwimIdle;
                m_PlayerController._WalkState = Player_Controller.WalkState.SwimWalk;
                m_PlayerController._State = Player_Controller.State.Stop;
                _Player.rigidbody2D.fixedAngle = false;
                App.MgrAudio.Play("into_water", false);
            }
        }
    }

    /// <summary>
    /// The body gets the given order, the front leg and head one above it and the hind leg one
    /// below: 50 gives 51, 51 and 49.
    /// </summary>
    private void ChangePlayerSpriter(int spriterLayer)
    {
        _Player.GetComponent<SpriteRenderer>().sortingOrder = spriterLayer;
        m_PlayerController._FrontLegSp.sortingOrder = spriterLayer + 1;
        m_PlayerController._HindLegSp.sortingOrder = spriterLayer - 1;
        m_PlayerController._HeadSp.sortingOrder = spriterLayer + 1;
    }
}
