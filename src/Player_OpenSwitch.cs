/*
 * Runs a scripted interaction around a switch. While the player's foot stays in this object's
 * trigger, a button fades in; a click on it, or dragging the player onto it and releasing, takes
 * control away, walks the player to a fixed spot and plays the switch animation through a loaded
 * prefab. Separate entry points pick a random prop, leave a still clone of it in the scene and
 * bring back the player with an eat button. That button walks the player beside the clone and
 * plays either an eating sequence for food or a launch-and-surprise sequence for a toy.
 * FixedUpdate drives both walks through the m_Open, m_IsEat, m_Left and m_Right flags, and each
 * sequence ends by handing control back and re-arming m_OpenPassiveTrigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Player_OpenSwitch : MonoBehaviour {

    /// <summary>
    /// Chooses the branch each later step takes: Food is eaten through a loaded animation while the
    /// player is hidden, Toy stays in the scene and plays its own launch clip.
    /// </summary>
    public enum PropType
    {
        Food = 0, 
        Toy = 1,
    }

    /// <summary>
    /// Indexed by _PropIndex. RandomInitProp draws 0 to 4, so at least five entries are needed,
    /// with 0 to 2 animated on the root and 3 and 4 on their first child.
    /// </summary>
    public GameObject[] _Props;
    /// <summary>
    /// Scene sprites hidden while the switch animation plays and shown again by UnLoad3DPrintAni.
    /// </summary>
    public SpriteRenderer[] _ScenePropSps;


    /// <summary>
    /// Replaced by the loaded switch prefab instance when IE_OpenSwitchDelaty's load completes;
    /// UnLoad3DPrintAni releases it.
    /// </summary>
    public GameObject _Load3DPrint; 
    /// <summary>
    /// Overwritten with each loaded eat-food instance and unloaded at the end of the food branch of
    /// IE_EatFoodDelaty.
    /// </summary>
    public GameObject _LoadEatFood;
    public GameObject _Button;
    public GameObject _EatButton;

    /// <summary>
    /// Spot the player walks to and is snapped onto, position, rotation and unit scale, before the
    /// switch animation.
    /// </summary>
    public Transform _Player3DPrintTr;
    public Transform _PropTra;

    /// <summary>
    /// Food eating spots. Toy spots are derived from these in OnClickEatButtonEvent, one unit
    /// further out on x.
    /// </summary>
    public Transform _LeftTra;
    public Transform _RightTra;

    /// <summary>
    /// Parents for the eat-food prefab, picked to match the side the player stopped on.
    /// </summary>
    public Transform _LoadEatFoodLeftTr;
    public Transform _LoadEatFoodRightTr;

    /// <summary>
    /// _Type and _PropIndex are written by RandomInitProp and read by every later step, so it has
    /// to run before InitNewPropAndDelete.
    /// </summary>
    [HideInInspector]
    public PropType _Type;
    [HideInInspector]
    public int _PropIndex;

    /// <summary>
    /// m_Prop is the animated prop drawn at random; m_EatGo is its still clone left for the player
    /// to reach. While m_EatGo exists, the foot trigger handlers keep the switch button hidden.
    /// </summary>
    private GameObject m_Prop;
    private GameObject m_EatGo;
    private GameObject m_Player;

    private Player_Controller m_PlayerControl;

    private Animator m_Scene3DPrintAni;
    private Animator m_Load3DPrintAni;
    private Animator m_EatFoodAni;

    private Collider2D m_ButtonCo;
    private Collider2D m_EatButtonCo;

    private TweenScale m_ButtonScale;
    private TweenScale m_EatButtonScale;

    /// <summary>
    /// Gate for the drag-and-release paths: cleared when a release onto either button starts a
    /// sequence and set again when a sequence hands control back, so one release starts one
    /// sequence.
    /// </summary>
    private bool m_OpenPassiveTrigger = true;

    /// <summary>
    /// Arrival threshold in world units for every walk: once the player is closer than 0.2 to the
    /// target it stops and is snapped exactly onto it.
    /// </summary>
    private float m_MinDis = 0.2f;

    /// <summary>
    /// Toy approach points, recomputed by OnClickEatButtonEvent before each approach.
    /// </summary>
    private Vector3 m_LeftToyPos;
    private Vector3 m_RightToyPos;

    /// <summary>
    /// m_Open means FixedUpdate is walking the player to the switch spot; m_IsEat means it is
    /// walking to the clone, with m_Left or m_Right naming the target side.
    /// </summary>
    private bool m_Open;
    private bool m_IsEat;

    private bool m_Left;
    private bool m_Right;

    /// <summary>
    /// Caches references, then wires four paths for the switch button: showing it while the foot is
    /// inside this trigger, hiding it on exit, drag-and-release onto it, and click.
    /// </summary>
    void Start ()
    {
        Init();

        // A stay event, so the fade-in can be requested again and again while overlapping. It is
        // skipped while a clone exists or the system has control, which keeps the button hidden
        // during sequences.
        Collider2DEvent.Get(gameObject).Event_TriggerStay2D += (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                if (m_EatGo == null)
                {
                    if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
                    {
                        m_ButtonScale.enabled = true;
                        TweenAlpha.Begin(_Button, 0.2f, 1f);
                        m_ButtonCo.enabled = true;
                    }
                }
            }
        };

        // Same guards as the stay handler, so leaving the trigger during a sequence changes
        // nothing; the button is hidden by then or was never shown.
        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player_Foot")
            {
                if (m_EatGo == null)
                {
                    if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
                    {
                        m_ButtonScale.enabled = false;
                        TweenAlpha.Begin(_Button, 0.2f, 0f);
                        m_ButtonCo.enabled = false;
                    }
                }
            }
        };

        // Drag-and-release path: the player's body on the button counts only once the controller
        // reports DragEnd. Control is taken at once, and the 1 s delay in IE_PlayerLoading runs
        // before the same steps as a click.
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player")
            {
                if (m_OpenPassiveTrigger)
                {
                    if (m_PlayerControl._State == Player_Controller.State.DragEnd)
                    {
                        m_OpenPassiveTrigger = false;
                        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                        StartCoroutine(IE_PlayerLoading(true));
                    }
                }
            }
        };

        UIEventListener.Get(_Button).onClick += (GameObject go) =>
        {
            // Clicks are ignored while control is SystemControl. They count only when the player is
            // standing or walking, not during a drag or a reaction.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
                return;

            if (m_PlayerControl._State == Player_Controller.State.Stop ||
                m_PlayerControl._State == Player_Controller.State.Walk)
            {
                OnClickButtonEvent();
                App.MgrAudio.Play("touch_blinking");
            }
        };
    }

    /// <summary>
    /// Every handler reads these cached components, so this must run before any of them fires. Both
    /// buttons start with collider and scale tween off so they cannot be hit until shown. The
    /// player is looked up by tag, so an object tagged Player has to exist at Start.
    /// </summary>
    private void Init()
    {
        m_Scene3DPrintAni = GetComponent<Animator>();

        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();

        m_ButtonCo = _Button.GetComponent<Collider2D>();
        m_ButtonScale = _Button.GetComponent<TweenScale>();

        m_EatButtonCo = _EatButton.GetComponent<Collider2D>();
        m_EatButtonScale = _EatButton.GetComponent<TweenScale>();

        m_EatButtonCo.enabled = false;
        m_ButtonCo.enabled = false;

        m_ButtonScale.enabled = false;
        m_EatButtonScale.enabled = false;
    }

    /// <summary>
    /// Drives the automatic walks. Each step it sets the controller to Walk, leaving the direction
    /// flags chosen earlier to steer it, and tests whether the player is within m_MinDis of the
    /// target. On arrival it stops, snaps position and facing, starts the next coroutine and clears
    /// its flag so the arrival runs once.
    /// </summary>
    void FixedUpdate ()
    {
        if (m_EatGo && m_IsEat)
        {
            // Food targets are the fixed _LeftTra and _RightTra anchors.
            if (_Type == PropType.Food)
            {
                m_PlayerControl._State = Player_Controller.State.Walk;

                if (m_Left)
                {
                    float dis = Vector3.Distance(m_Player.transform.position, _LeftTra.position);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = _LeftTra.transform.position;
                        m_Player.transform.localRotation = _LeftTra.transform.localRotation;
                        // Scale x is 1 on the left spot and -1 on the right, mirroring the player
                        // for the right-hand side.
                        m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                        // The eating coroutine starts inside the load callback, so m_EatFoodAni is
                        // assigned before SelectEatAni plays on it.
                        App.MgrPrefab.Create(_LoadEatFoodLeftTr.gameObject, "Player_EatFood Load", (GameObject EatFood) =>
                        {
                            _LoadEatFood = EatFood;
                            _LoadEatFood.transform.localPosition = new Vector3(0f, 0f, 0f);
                            _LoadEatFood.transform.localScale = new Vector3(1f, 1f, 1f);

                            m_EatFoodAni = _LoadEatFood.GetComponent<Animator>();
                            StartCoroutine(IE_EatFoodDelaty());
                        }, PrefabFrom.Auto);

                        // Cleared with the side flag so later physics steps do not repeat the
                        // arrival and request another load.
                        m_IsEat = false;
                        m_Left = false;
                    }
                }
                else if (m_Right)
                {
                    float dis = Vector3.Distance(m_Player.transform.position, _RightTra.position);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = _RightTra.transform.position;
                        m_Player.transform.localRotation = _RightTra.transform.localRotation;
                        m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);

                        App.MgrPrefab.Create(_LoadEatFoodRightTr.gameObject, "Player_EatFood Load", (GameObject EatFood) =>
                        {
                            _LoadEatFood = EatFood;
                            _LoadEatFood.transform.localPosition = new Vector3(0f, 0f, 0f);
                            _LoadEatFood.transform.localScale = new Vector3(1f, 1f, 1f);

                            m_EatFoodAni = _LoadEatFood.GetComponent<Animator>();
                            StartCoroutine(IE_EatFoodDelaty());
                        }, PrefabFrom.Auto);

                        m_IsEat = false;
                        m_Right = false;
                    }
                }
            }
            else if (_Type == PropType.Toy)
            {
                m_PlayerControl._State = Player_Controller.State.Walk;

                if (m_Left)
                {
                    float dis = Vector3.Distance(m_Player.transform.position, m_LeftToyPos);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = m_LeftToyPos;
                        m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
                        m_EatGo.transform.localScale = new Vector3(1f, 1f, 1f);

                        StartCoroutine(IE_EatFoodDelaty());

                        m_IsEat = false;
                    }
                }
                else if (m_Right)
                {
                    float dis = Vector3.Distance(m_Player.transform.position, m_RightToyPos);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = m_RightToyPos;
                        m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
                        m_EatGo.transform.localScale = new Vector3(-1f, 1f, 1f);

                        StartCoroutine(IE_EatFoodDelaty());

                        m_IsEat = false;
                    }
                }
            }
        }

        // Walk to the switch spot, set up by OnClickButtonEvent; it runs apart from the walk to
        // the clone above.
        if (m_Open)
        {
            m_PlayerControl._State = Player_Controller.State.Walk;

            float dis = Vector3.Distance(_Player3DPrintTr.transform.position, m_Player.transform.position);

            if (Mathf.Abs(dis) < m_MinDis)
            {
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");

                m_Player.transform.position = _Player3DPrintTr.transform.position;
                m_Player.transform.localRotation = _Player3DPrintTr.transform.localRotation;
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

                StartCoroutine(IE_OpenSwitchDelaty());

                m_Open = false;
            }
        }
    }

    /// <summary>
    /// Shared by click and drag-release: takes control, hides the switch button, then starts the
    /// switch animation at once if the player already stands on the spot, or else sets a direction
    /// and m_Open for FixedUpdate to finish.
    /// </summary>
    private void OnClickButtonEvent()
    {
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;

        float dis = Vector3.Distance(_Player3DPrintTr.transform.position, m_Player.transform.position);

        if (Mathf.Abs(dis) < m_MinDis)
        {
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_Player.transform.position = _Player3DPrintTr.transform.position;
            m_Player.transform.localRotation = _Player3DPrintTr.transform.localRotation;
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);

            StartCoroutine(IE_OpenSwitchDelaty());
        }
        else
        {
            // Direction points toward the spot: with the player at x = 3 and the spot at x = 1,
            // _Left is set and the player walks left.
            if (m_Player.transform.position.x > _Player3DPrintTr.transform.position.x)
            {
                m_PlayerControl._Left = true;
                m_PlayerControl._Right = false;
            }
            else
            {
                m_PlayerControl._Left = false;
                m_PlayerControl._Right = true;
            }
            m_Open = true;
        }
    }

    #region //开关动画

    /// <summary>
    /// After 0.1 s, loads the switch prefab under this object and plays the same clip at 0.7 speed
    /// on it and on this object's Animator so the two run in step. The player and scene prop
    /// sprites stay hidden until UnLoad3DPrintAni and InitNewPropAndDelete show them.
    /// </summary>
    private IEnumerator IE_OpenSwitchDelaty()
    {
        yield return new WaitForSeconds(0.1f);

        App.MgrPrefab.Create(gameObject, "OpenSwitch Load", (GameObject go) =>
        {
            _Load3DPrint = go;
            _Load3DPrint.transform.localPosition = new Vector3(0f, 0f, 0f);

            m_Load3DPrintAni = _Load3DPrint.GetComponent<Animator>();

            m_Scene3DPrintAni.speed = 0.7f;
            m_Scene3DPrintAni.Play("Player_OpenSwitch");

            m_Load3DPrintAni.speed = 0.7f;
            m_Load3DPrintAni.Play("Player_OpenSwitch");
            m_Player.SetActive(false);

            for(int i = 0; i < _ScenePropSps.Length; i ++)
            {
                _ScenePropSps[i].enabled = false;
            }

        }, PrefabFrom.Auto);
    }

    /// <summary>
    /// Int Range excludes the upper bound, so the index is 0 to 4. The index decides both clip and
    /// type: 0 to 2 are foods animated on the root, 3 and 4 are toys animated on their first child,
    /// which is why later toy code goes through GetChild(0). The instance is parented to _PropTra
    /// and zeroed locally so it appears at that anchor.
    /// </summary>
    private void RandomInitProp()
    {
        //随机创建道具
        _PropIndex = UnityEngine.Random.Range(0, 5);
        m_Prop = GameObject.Instantiate(_Props[_PropIndex]) as GameObject;
        m_Prop.transform.parent = _PropTra;
        m_Prop.transform.localPosition = new Vector3(0f, 0f, 0f);

        if (_PropIndex == 0)
        {
            Animator ani = m_Prop.GetComponent<Animator>();
            ani.speed = 0.7f;
            ani.Play("IceCream");

            _Type = PropType.Food;
        }
        else if (_PropIndex == 1)
        {
            Animator ani = m_Prop.GetComponent<Animator>();
            ani.speed = 0.7f;
            ani.Play("Cake");

            _Type = PropType.Food;
        }
        else if(_PropIndex == 2)
        {
            Animator ani = m_Prop.GetComponent<Animator>();
            ani.speed = 0.7f;
            ani.Play("Cheese");

            _Type = PropType.Food;
        }
        else if(_PropIndex == 3)
        {
            Animator ani = m_Prop.transform.GetChild(0).GetComponent<Animator>();
            ani.speed = 0.7f;
            ani.Play("SpaceCraft");

            _Type = PropType.Toy;
        }
        else if(_PropIndex == 4)
        {
            Animator ani = m_Prop.transform.GetChild(0).GetComponent<Animator>();
            ani.speed = 0.7f;
            ani.Play("Rockets");

            _Type = PropType.Toy;
        }
    }

    /// <summary>
    /// Raises the drawn prop's sorting order to the values InitNewPropAndDelete gives the clone, 20
    /// for food and 30 for a toy's child. It reads m_Prop, so RandomInitProp must come first.
    /// </summary>
    public void ChangeSprite()
    {
        if (_Type == PropType.Food)
        {
            m_Prop.GetComponent<SpriteRenderer>().sortingOrder = 20;
        }
        else if (_Type == PropType.Toy)
        {
            m_Prop.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 30;
        }
    }


    /// <summary>
    /// Swaps the animated prop for a still clone of the same prefab at the same world position,
    /// parented to this object, and gives the clone a trigger circle of radius 4; the original is
    /// destroyed 0.1 s later. It then shows the player, fades in the eat button and hands control
    /// back.
    /// </summary>
    public void InitNewPropAndDelete()
    {
        //创建新的占位道具
        m_EatGo = GameObject.Instantiate(_Props[_PropIndex]) as GameObject;
        m_EatGo.transform.position = _PropTra.transform.position;
        m_EatGo.transform.parent = transform;

        if (_Type == PropType.Food)
        {
            //游戏对象设置层级
            m_EatGo.transform.GetComponent<SpriteRenderer>().sortingOrder = 20;
            // A food clone's Animator is turned off; a toy clone keeps its child Animator for the
            // launch clip in IE_EatFoodDelaty.
            m_EatGo.transform.GetComponent<Animator>().enabled = false;
        }
        else if (_Type == PropType.Toy)
        {
            //游戏对象设置层级
            m_EatGo.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 30;
        }

        m_EatGo.AddComponent<CircleCollider2D>();
        m_EatGo.GetComponent<CircleCollider2D>().isTrigger = true;
        m_EatGo.GetComponent<CircleCollider2D>().radius = 4;

        StartCoroutine(IE_DelatyDestroyProp());

        m_Player.SetActive(true);

        m_EatButtonScale.enabled = true;
        m_EatButtonCo.enabled = true;
        TweenAlpha.Begin(_EatButton, 0.2f, 1f);

        m_OpenPassiveTrigger = true;
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_PlayerControl._PlayerAnimator.Play("Idle");

        m_PlayerControl._Left = false;
        m_PlayerControl._Right = false;

        // When VisibleEvent reports the clone invisible, it is destroyed and the eat button
        // hidden; with m_EatGo gone the switch button can show again.
        if (_Type == PropType.Food)
        {
            VisibleEvent.Get(m_EatGo).Event_BecameInvisible += delegate
            {
                Destroy(m_EatGo);
                TweenAlpha.Begin(_EatButton, 0.2f, 0f);
                m_EatButtonCo.enabled = false;
                m_EatButtonScale.enabled = false;
            };
        }
        else if (_Type == PropType.Toy)
        {
            // A toy's sprite is on its first child, so the visibility event is taken from that
            // child.
            VisibleEvent.Get(m_EatGo.transform.GetChild(0).gameObject).Event_BecameInvisible += delegate
            {
                Destroy(m_EatGo);
                TweenAlpha.Begin(_EatButton, 0.2f, 0f);
                m_EatButtonCo.enabled = false;
                m_EatButtonScale.enabled = false;
            };
        }

        // These handlers are added each time this method runs and are never removed. After the
        // second prop, one drag release or click on the eat button runs the handler once per
        // earlier call; all but the first find m_OpenPassiveTrigger or the control mode already
        // set by it and return.
        Collider2DEvent.Get(_EatButton).Event_TriggerStay2D += (GameObject go, Collider2D other) =>
        {
            if (other.tag == "Player")
            {
                if (m_OpenPassiveTrigger)
                {
                    if (m_PlayerControl._State == Player_Controller.State.DragEnd)
                    {
                        m_OpenPassiveTrigger = false;
                        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                        StartCoroutine(IE_PlayerLoading(false));
                    }
                }
            }
        };

        // Same rules as the switch button's click: ignored under SystemControl, accepted only in
        // Stop or Walk.
        UIEventListener.Get(_EatButton).onClick += (GameObject go) =>
        {
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl)
                return;

            if (m_PlayerControl._State == Player_Controller.State.Stop ||
                m_PlayerControl._State == Player_Controller.State.Walk)
            {
                OnClickEatButtonEvent();
                App.MgrAudio.Play("touch_blinking");
            }
        };
    }

    /// <summary>
    /// Shared by click and drag-release on the eat button. Toy points sit one unit outside the food
    /// anchors, so _LeftTra at x = 2 gives a left point at x = 1. Both buttons are hidden before
    /// TargetPos picks the side.
    /// </summary>
    private void OnClickEatButtonEvent()
    {
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        m_LeftToyPos = new Vector3(_LeftTra.position.x - 1f, _LeftTra.position.y, _LeftTra.position.z);
        m_RightToyPos = new Vector3(_RightTra.position.x + 1f, _RightTra.position.y, _RightTra.position.z);

        TweenAlpha.Begin(_EatButton, 0.2f, 0f);
        m_EatButtonCo.enabled = false;
        m_EatButtonScale.enabled = false;

        TweenAlpha.Begin(_Button, 0.2f, 0f);
        m_ButtonCo.enabled = false;
        m_ButtonScale.enabled = false;

        TargetPos();
    }


    /// <summary>
    /// Releases the switch prefab and shows the scene prop sprites that IE_OpenSwitchDelaty hid.
    /// </summary>
    public void UnLoad3DPrintAni()
    {
        App.MgrPrefab.Unload(_Load3DPrint);

        for (int i = 0; i < _ScenePropSps.Length; i++)
        {
            _ScenePropSps[i].enabled = true;
        }
    }

    //为了效果 延迟销毁道具
    private IEnumerator IE_DelatyDestroyProp()
    {
        yield return new WaitForSeconds(0.1f);

        Destroy(m_Prop);
    }

    #endregion

    #region //道具动画

    /// <summary>
    /// Does nothing once the clone is gone. The side follows the player: a player at x = -2 with
    /// the clone at x = 0 goes to the left spot. If the player is already within m_MinDis it
    /// performs the arrival at once; otherwise it sets the controller direction and m_IsEat so
    /// FixedUpdate finishes the walk.
    /// </summary>
    private void TargetPos()
    {
        if (m_EatGo)
        {
            if (_Type == PropType.Food)
            {
                //目标物体在玩家的右边
                if (m_Player.transform.position.x < m_EatGo.transform.position.x)
                {
                    m_Left = true;

                    float dis = Vector3.Distance(m_Player.transform.position, _LeftTra.position);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = _LeftTra.transform.position;
                        m_Player.transform.localRotation = _LeftTra.transform.localRotation;
                        m_Player.transform.localScale = new Vector3(1f, 1f, 1f);


                        App.MgrPrefab.Create(_LoadEatFoodLeftTr.gameObject, "Player_EatFood Load", (GameObject EatFood) =>
                        {
                            _LoadEatFood = EatFood;
                            _LoadEatFood.transform.localPosition = new Vector3(0f, 0f, 0f);
                            _LoadEatFood.transform.localScale = new Vector3(1f, 1f, 1f);

                            m_EatFoodAni = _LoadEatFood.GetComponent<Animator>();
                            StartCoroutine(IE_EatFoodDelaty());
                        }, PrefabFrom.Auto);

                        m_Left = false;
                    }
                    else
                    {
                        // The direction aims at the spot, not the clone, so a player between the
                        // left spot and the clone still walks left.
                        if (m_Player.transform.position.x > _LeftTra.position.x)
                        {
                            m_PlayerControl._Left = true;
                            m_PlayerControl._Right = false;
                        }
                        else
                        {
                            m_PlayerControl._Left = false;
                            m_PlayerControl._Right = true;
                        }

                        m_IsEat = true;
                    }
                }
                else
                {
                    m_Right = true;

                    float dis = Vector3.Distance(m_Player.transform.position, _RightTra.position);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = _RightTra.transform.position;
                        m_Player.transform.localRotation = _RightTra.transform.localRotation;
                        m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);


                        App.MgrPrefab.Create(_LoadEatFoodRightTr.gameObject, "Player_EatFood Load", (GameObject EatFood) =>
                        {
                            _LoadEatFood = EatFood;
                            _LoadEatFood.transform.localPosition = new Vector3(0f, 0f, 0f);
                            _LoadEatFood.transform.localScale = new Vector3(1f, 1f, 1f);

                            m_EatFoodAni = _LoadEatFood.GetComponent<Animator>();
                            StartCoroutine(IE_EatFoodDelaty());
                        }, PrefabFrom.Auto);

                        m_Right = false;
                    }
                    else
                    {
                        if (m_Player.transform.position.x > _RightTra.position.x)
                        {
                            m_PlayerControl._Left = true;
                            m_PlayerControl._Right = false;
                        }
                        else
                        {
                            m_PlayerControl._Left = false;
                            m_PlayerControl._Right = true;
                        }

                        m_IsEat = true;
                    }
                }
            }
            else if (_Type == PropType.Toy)
            {
                //目标物体在玩家的右边
                if (m_Player.transform.position.x < m_EatGo.transform.position.x)
                {
                    m_Left = true;

                    float dis = Vector3.Distance(m_Player.transform.position, m_LeftToyPos);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = m_LeftToyPos;
                        m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
                        m_EatGo.transform.localScale = new Vector3(1f, 1f, 1f);

                        // Unlike the food branch, m_Left stays set; the toy branch of
                        // IE_EatFoodDelaty clears it.
                        StartCoroutine(IE_EatFoodDelaty());
                    }
                    else
                    {
                        if (m_Player.transform.position.x > m_LeftToyPos.x)
                        {
                            m_PlayerControl._Left = true;
                            m_PlayerControl._Right = false;
                        }
                        else
                        {
                            m_PlayerControl._Left = false;
                            m_PlayerControl._Right = true;
                        }

                        m_IsEat = true;
                    }
                }
                else
                {
                    m_Right = true;

                    float dis = Vector3.Distance(m_Player.transform.position, m_RightToyPos);

                    if (Mathf.Abs(dis) < m_MinDis)
                    {
                        m_PlayerControl._State = Player_Controller.State.Stop;
                        m_PlayerControl._PlayerAnimator.Play("Idle");

                        m_Player.transform.position = m_RightToyPos;
                        m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
                        m_EatGo.transform.localScale = new Vector3(-1f, 1f, 1f);

                        StartCoroutine(IE_EatFoodDelaty());
                    }
                    else
                    {
                        if (m_Player.transform.position.x > m_RightToyPos.x)
                        {
                            m_PlayerControl._Left = true;
                            m_PlayerControl._Right = false;
                        }
                        else
                        {
                            m_PlayerControl._Left = false;
                            m_PlayerControl._Right = true;
                        }

                        m_IsEat = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Food: hides the player while the loaded prefab plays a random eating clip, destroys the
    /// clone 0.5 s in, and 2.9 s later shows the player, releases the prefab and returns control,
    /// 3.5 s after the first wait. Toy: stops the player, turns off the clone's trigger, plays its
    /// launch clip, switches to Surprised, and 2.3 s later destroys the clone and returns control.
    /// </summary>
    private IEnumerator IE_EatFoodDelaty()
    {
        yield return new WaitForSeconds(0.1f);

        if (_Type == PropType.Food)
        {
            m_Player.SetActive(false);

            SelectEatAni();

            yield return new WaitForSeconds(0.5f);
            // Once destroyed, m_EatGo compares equal to null under Unity's equality, which lets
            // the foot trigger handlers show the switch button again.
            Destroy(m_EatGo);

            yield return new WaitForSeconds(2.9f);
            m_Player.SetActive(true);
            App.MgrPrefab.Unload(_LoadEatFood);

            m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            // Re-armed last so a drag release cannot start another sequence while this one runs.
            m_OpenPassiveTrigger = true;
        }
        else if (_Type == PropType.Toy)
        {
            m_PlayerControl._Left = false;
            m_PlayerControl._Right = false;

            m_PlayerControl._State = Player_Controller.State.Stop;
            m_PlayerControl._PlayerAnimator.Play("Idle");

            Animator ani = m_EatGo.transform.GetChild(0).GetComponent<Animator>();
            m_EatGo.GetComponent<Collider2D>().enabled = false;

            // _PropIndex comes from RandomInitProp: 3 and 4 are the two toy prefabs. They differ
            // only in clip name and in how long before the surprise, 0.5 s or 0.8 s.
            if (_PropIndex == 3)
            {
                ani.Play("SpaceCraft_Start");

                yield return new WaitForSeconds(0.5f);

                m_PlayerControl._State = Player_Controller.State.Surprised;

                yield return new WaitForSeconds(2.3f);

                m_Left = false;
                m_Right = false;

                Destroy(m_EatGo);
                m_OpenPassiveTrigger = true;

                m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
            }
            else if (_PropIndex == 4)
            {
                ani.Play("Rockets_Start");

                yield return new WaitForSeconds(0.8f);

                m_PlayerControl._State = Player_Controller.State.Surprised;

                yield return new WaitForSeconds(2.3f);

                m_Left = false;
                m_Right = false;

                Destroy(m_EatGo);
                m_OpenPassiveTrigger = true;

                m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
                m_PlayerControl._State = Player_Controller.State.Stop;
                m_PlayerControl._PlayerAnimator.Play("Idle");
            }
        }
    }

    /// <summary>
    /// 随机选择吃的动画
    /// </summary>
    private void SelectEatAni()
    {
        // Random.Range with ints excludes the upper bound, so this picks one of three eating
        // animations, 0 to 2.
        int n = UnityEngine.Random.Range(0, 3);

        if (n == 0)
        {
            m_EatFoodAni.Play("Player_EatFood01");
        }
        else if(n == 1)
        {
            m_EatFoodAni.Play("Player_EatFood02");
        }
        else if (n == 2)
        {
            m_EatFoodAni.Play("Player_EatFood03");
        }
    }

    #endregion

    /// <summary>
    /// Used only by the drag-release paths: true leads to the switch sequence, false to the eat
    /// sequence. Control is already SystemControl during the 1 s wait, so clicks in that time are
    /// ignored.
    /// </summary>
    private IEnumerator IE_PlayerLoading(bool production)
    {
        yield return new WaitForSeconds(1f);

        if(production)
            OnClickButtonEvent();
        else
            OnClickEatButtonEvent();
    }
}
