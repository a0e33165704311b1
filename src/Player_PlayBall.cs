/*
 * Runs a scripted ball-play scene with the dragon. A trigger zone shows the button while a
 * "Player_Foot" collider stays in it under player control and hides it on exit, as long as
 * m_IsDetection is set. A click from Stop or Walk, or a drop onto the button followed by
 * IE_PlayerLoading's 1 s wait, calls OnClickButtonEvent, which clears m_IsDetection and either
 * snaps the player to _StartPos at once or sets a walk direction and m_Open so FixedUpdate keeps
 * the player walking until it is within m_MinDis. Both paths then spawn the "Player_PlayBall Load"
 * prefab, hide _KuytDragon and run IE_PlayAni, which hides the player, pans the camera, and after
 * 5 s puts the player at _EndPos and hands control back. When _BallVisible leaves the camera view
 * the scene returns to Idle, unloads the prefab, shows the dragon and turns detection back on, so
 * the trigger zone does not show the button again until then.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// m_State decides which idle animation the random timers play, and m_IsDetection gates the foot
/// trigger so the button is not shown again until the visibility handler resets it.
/// m_ScenePlayBallAni is the Animator on this object; its enabled flag follows _BallVisible
/// entering and leaving the camera view.
/// </summary>
public class Player_PlayBall : MonoBehaviour
{
    //Kuyt的龍
    public GameObject _KuytDragon;

    //球的可視范圍
    public GameObject _BallVisible;

    //按鈕物件
    public GameObject _Button;

    //觸發區
    public GameObject _Trigger;

    //開始的位置
    public Transform _StartPos;

    //結束的位置
    public Transform _EndPos;

    //按鈕碰撞點
    private Collider2D m_ButtonCo;

    //按鈕改變大小
    private TweenScale m_ButtonScale;

    //Player
    private GameObject m_Player;

    //載入的球
    private GameObject m_LoadPlayBall;

    //載入球的動畫
    private Animator m_LoadPlayBallAni;

    //場景球的動畫
    private Animator m_ScenePlayBallAni;

    //Player控制
    private Player_Controller m_PlayerControl;

    //攝影機跟隨
    private CameraFollow m_CameraFollow;

    //Kuty的狀態
    private KuytDragonState m_State;

    //走向開始位置的開關
    private bool m_Open;

    //偵測
    private bool m_IsDetection = true;

    //被動打開的開關
    private bool m_OpenPassiveTrigger = true;

    //最小距離
    private float m_MinDis = 0.2f;

    //Kuyt的龍的狀態
    public enum KuytDragonState
    {
        /// <summary>
        /// Idle is the starting value and the one the visibility reset returns to; PlayBall is set
        /// when the player reaches _StartPos and NoBallIdle when IE_PlayAni ends.
        /// </summary>
        Idle, PlayBall, NoBallIdle
    }
    //---------------------------

    //遊戲開始時執行一次
    private void Start()
    {
        // Init runs before any handler is attached; besides caching references it disables the
        // button's collider and TweenScale, so the button is inert until the foot trigger turns it
        // on.
        Init();
        //球的可視object離開攝影機畫面
        VisibleEvent.Get(_BallVisible).Event_BecameInvisible += delegate ()
        {
            //開啟偵測
            m_IsDetection = true;
            //改變kuty的狀態為Idle
            m_State = KuytDragonState.Idle;
            //場景動畫關閉
            m_ScenePlayBallAni.enabled = false;
            //移除載入
            App.MgrPrefab.Unload(m_LoadPlayBall, 0f);
            //開啟kuty的龍狀態
            _KuytDragon.SetActive(true);
        };
        //球的可視object進入攝影機畫面
        VisibleEvent.Get(_BallVisible).Event_BecameVisible += delegate ()
        {
            //場景動畫開啟
            m_ScenePlayBallAni.enabled = true;
        };
        //按鈕觸發區-進入
        Collider2DEvent.Get(_Trigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            //其碰撞的是玩家+偵測是真+為玩家控制
            if (other.tag == "Player_Foot" && m_IsDetection && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                //按鈕碰撞點開啟
                m_ButtonCo.enabled = true;
                //按鈕改變大小開啟
                m_ButtonScale.enabled = true;
                //按鈕淡入
                TweenAlpha.Begin(_Button, 0.2f, 1);
            }
        };
        //按鈕觸發區-離開
        Collider2DEvent.Get(_Trigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            //其碰撞的是玩家+偵測是真+為玩家控制
            if (other.tag == "Player_Foot" && m_IsDetection && m_PlayerControl._ControlMode == Player_Controller.ControlMode.PlayerControl)
            {
                //按鈕碰撞點關閉
                m_ButtonCo.enabled = false;
                //按鈕改變大小關閉
                m_ButtonScale.enabled = false;
                //按鈕淡出
                TweenAlpha.Begin(_Button, 0.2f, 0);
            }
        };
        //按鈕-進入
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            //其碰撞的是玩家+被動為真+狀態為DragEnd
            if (other.tag == "Player" && m_OpenPassiveTrigger && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                //關閉被動
                m_OpenPassiveTrigger = false;
                //控制為系統控制
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                //調用IE遊戲物件
                StartCoroutine(IE_PlayerLoading());
            }
        };
        //按鈕-觸擊
        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {
            // The drop path sets SystemControl before its 1 s wait, and OnClickButtonEvent sets it
            // too, so this check ignores clicks from the start of either path until IE_PlayAni
            // restores PlayerControl.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl){
                // Returning here also skips the click sound, so a blocked click gives no feedback.
                return;
            }
            //其狀態為待機或是走
            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
            {
                //點擊後的動作
                OnClickButtonEvent();

                //播放點擊的音效
                App.MgrAudio.Play("touch_blinking", false, 1, 1);
            }
        };
    }

    //初始
    private void Init()
    {
        //取Kuty龍的動畫
        m_ScenePlayBallAni = GetComponent<Animator>();
        //取按鈕的碰撞器
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        //取按鈕Scale的元件
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        //取玩家
        m_Player = GameObject.FindGameObjectWithTag("Player");
        //取得玩家的操控
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        //取得main攝影機身上的脚本
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        //關閉按鈕碰撞器
        m_ButtonCo.enabled = false;
        //關閉按鈕放Scale大縮小
        m_ButtonScale.enabled = false;
        //隨機時候拿動畫時間
        App.MgrTool.RandomMethod(gameObject, delegate ()
        {
            // Random idles play only in Idle; during PlayBall and NoBallIdle this timer callback
            // does nothing.
            if (m_State == KuytDragonState.Idle)
            {
                // Random.Range with int arguments excludes the upper bound, so randomAni is 1 or
                // 2.
                int randomAni = Random.Range(1, 3);
                // The two possible names are "KuytDragon_Idle01" and "KuytDragon_Idle02", played
                // on this object's own Animator.
                m_ScenePlayBallAni.Play("KuytDragon_Idle0" + randomAni);
            }
        }, 1f, 3f);
    }

    //FixedUpdate-負責剛體
    private void FixedUpdate()
    {
        //走向開始位置
        if (m_Open)
        {
            //玩家走路動畫
            m_PlayerControl._State = Player_Controller.State.Walk;
            //使用Vector3.Distance取两個矩陣的位置看距離
            float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
            //把距離取絕對值後 < 最小距離即為到達就停止
            if (Mathf.Abs(dis) < m_MinDis)
            {
                //Kuyt的狀態為有播放球的狀態
                m_State = KuytDragonState.PlayBall;
                //玩家不進行任何狀態動畫
                m_PlayerControl._State = Player_Controller.State.Stop;
                //玩家播放Idle動畫
                m_PlayerControl._PlayerAnimator.Play("Idle");
                //玩家目前位置為開始位置
                m_Player.transform.position = _StartPos.position;
                //玩家方向為開始位置的Rotation
                m_Player.transform.localRotation = _StartPos.localRotation;
                //玩家localScale為1確保轉向正確
                m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
                //創建Kuyt有播放球狀態的gameobj並放入球的prefab
                App.MgrPrefab.Create(gameObject, "Player_PlayBall Load", delegate (GameObject playBall)
                {
                    //取Load的球的gameobj
                    m_LoadPlayBall = playBall;
                    //取的Load的球身上的動畫
                    m_LoadPlayBallAni = m_LoadPlayBall.GetComponent<Animator>();
                    //讓Load的球的動畫為球的狀態的動畫
                    m_LoadPlayBallAni.Play("Player_PlayBall");
                    //關閉Kuyt的狀態
                    _KuytDragon.SetActive(false);
                    //調用玩球的動畫的方法
                    StartCoroutine(IE_PlayAni());
                }, PrefabFrom.Auto);
                //開關關閉
                m_Open = false;
            }
        }
    }

    //按操作
    private void OnClickButtonEvent()
    {
        //按鈕偵測開關關閉
        m_IsDetection = false;
        //按鈕碰撞點關閉
        m_ButtonCo.enabled = false;
        //按鈕改變大小關閉
        m_ButtonScale.enabled = false;
        //按鈕淡出
        TweenAlpha.Begin(_Button, 0.2f, 0);
        //玩家控制為系統控制
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        //使用Vector3.Distance取两個矩陣的位置看距離
        float dis = Vector3.Distance(m_Player.transform.position, _StartPos.position);
        //把距離取絕對值後 < 最小距離即為已在開始位置
        if (Mathf.Abs(dis) < m_MinDis)
        {
            //Kuyt的狀態為有播放球的狀態
            m_State = KuytDragonState.PlayBall;
            //玩家不進行任何動畫
            m_PlayerControl._State = Player_Controller.State.Stop;
            //玩家動畫為Idle動畫
            m_PlayerControl._PlayerAnimator.Play("Idle");
            //玩家位置為開始位置
            m_Player.transform.position = _StartPos.position;
            //玩家方向為開始位置的方向
            m_Player.transform.localRotation = _StartPos.localRotation;
            //玩家localScale為1表示正確轉向
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
            //創建Load的球的物件並放入球的prefab
            App.MgrPrefab.Create(gameObject, "Player_PlayBall Load", delegate (GameObject playBall)
            {
                //球為載入的球
                m_LoadPlayBall = playBall;
                //載入的球身上的動畫
                m_LoadPlayBallAni = m_LoadPlayBall.GetComponent<Animator>();
                //球的動畫為玩球的動畫
                m_LoadPlayBallAni.Play("Player_PlayBall");
                //關閉Kuyt有拍球狀態的gameobj
                _KuytDragon.SetActive(false);
                //調用玩球動畫的IE
                StartCoroutine(IE_PlayAni());
            }, PrefabFrom.Auto);
        }
        else
        {
            //判斷玩家的座標是否大於開始位置的X
            if (m_Player.transform.position.x > _StartPos.position.x)
            {
                //玩家向左走
                m_PlayerControl._Left = true;
                // The player is right of _StartPos, so it walks left; both flags are written so
                // exactly one is set, and IE_PlayAni clears both when the play ends. FixedUpdate
                // does not steer by itself: it only holds State at Walk and checks the distance
                // each tick.
                m_PlayerControl._Right = false;
            }
            else
            {
                //玩家向右走
                m_PlayerControl._Left = false;
                // Mirror case, also taken when the player's x equals _StartPos.x but the distance
                // is still 0.2 or more, for example straight above it.
                m_PlayerControl._Right = true;
            }
            //給當作開關的布林設定為真
            m_Open = true;
        }
    }

    //IE玩球動畫
    private IEnumerator IE_PlayAni()
    {
        //等待0.1秒
        yield return new WaitForSeconds(0.1f);
        //玩家關閉
        m_Player.SetActive(false);
        //攝影機跟隨關閉
        m_CameraFollow._IsFollow = false;
        //做一個Vector3 x為開始位置+5 y為開始位置 z是攝影機目前所在位置
        Vector3 v3 = new Vector3(_StartPos.position.x + 5f, _StartPos.position.y, m_CameraFollow.transform.position.z);
        //讓攝影機平移
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, v3);
        //等待5秒
        yield return new WaitForSeconds(5);
        //玩家位置為結束位置並轉正
        m_Player.transform.position = _EndPos.position;
        // Scale is set before SetActive(true) so the player reappears unflipped at _EndPos; the
        // camera then pans there in 0.4 s, matching the wait that follows.
        m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
        //開啟玩家
        m_Player.SetActive(true);
        //做一個Vector3
        Vector3 v31 = new Vector3(_EndPos.position.x, _EndPos.position.y, m_CameraFollow.transform.position.z);
        //改變攝影機位移
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.4f, v31);
        //等待0.4秒
        yield return new WaitForSeconds(0.4f);
        //此時龍改為沒有拿球的狀態
        m_State = KuytDragonState.NoBallIdle;
        //隨機時間給予動畫
        App.MgrTool.RandomMethod(gameObject, delegate (float dur)
        {
            // The state check means that once the visibility handler sets Idle and unloads the
            // prefab, this callback stops playing on m_LoadPlayBallAni. This idle plays on the
            // loaded prefab's Animator, while the Idle state uses the scene Animator.
            if (m_State == KuytDragonState.NoBallIdle)
            {
                //跑NoBallIdle的動畫
                m_LoadPlayBallAni.Play("KuytDragon_Idle0");
            }
        }, 2f, 4f);
        //被動開啟
        m_OpenPassiveTrigger = true;
        //跟隨攝影機開啟
        m_CameraFollow._IsFollow = true;
        //控制打開為玩家控制
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        //沒有任何狀態影音
        m_PlayerControl._State = Player_Controller.State.Stop;
        //玩家停止走的動畫且閒置
        m_PlayerControl._PlayerAnimator.Play("Idle");
        //玩家方向重置
        m_PlayerControl._Left = false;
        //玩家方向重置
        m_PlayerControl._Right = false;
    }

    //IE玩家載入
    private IEnumerator IE_PlayerLoading()
    {
        //等待1秒
        yield return new WaitForSeconds(1f);
        //按鈕按操作
        OnClickButtonEvent();
    }
}
