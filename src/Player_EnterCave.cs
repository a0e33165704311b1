using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the scene references for one cave entrance. m_Speed and m_MinDis set the approach: at 5
/// units per second and a 0.02 s fixed step the body moves 0.1 per tick, so it cannot step past the
/// 0.2 arrival radius, and each leg ends with a snap to the exact target position. Only two targets
/// occur, _StartTr then _EnterTr, and FixedUpdate tells the legs apart by comparing m_Target with
/// each of them.
/// </summary>
public class Player_EnterCave : MonoBehaviour
{
    //玩家開始進洞穴Transform
    public Transform _StartTr;

    //進洞穴Transform
    public Transform _EnterTr;

    //掉落的位置Transform
    public Transform _FallTr;

    //找到洞穴Cure按鈕
    public GameObject _Button;

    //水
    public Water _Water;

    //進入目標
    private Transform m_Target;

    //方向
    private Vector2 m_Dir;

    //Cure按鈕碰撞器
    private Collider2D m_ButtonCo;

    //Cure按鈕放大縮小
    private TweenScale m_ButtonScale;

    //Player
    private GameObject m_Player;

    //Player控制
    private Player_Controller m_PlayerControl;

    //攝影機跟隨
    private CameraFollow m_CameraFollow;

    //物品漂浮
    private FloatingObject m_FloatingObject;

    //開始游動
    private bool m_Dive;

    //被動開關
    private bool m_OpenPassiveTrigger = true;

    //速度
    private float m_Speed = 5f;

    //最小距離
    private float m_MinDis = 0.2f;

    //-------------------------

    //遊戲開始執行一次
    private void Start()
    {
        // Init must run before the handlers are attached, because both handlers read
        // m_PlayerControl and OnClickButtonEvent uses the cached button collider and TweenScale.
        Init();
        //Cure按鈕-進入
        Collider2DEvent.Get(_Button).Event_TriggerStay2D += delegate (GameObject go, Collider2D other) 
        {
            //是玩家+被動開啟+Player沒被關閉+狀態為DragEnd
            if (other.tag == "Player" && m_OpenPassiveTrigger && !m_PlayerControl._Disable && m_PlayerControl._State == Player_Controller.State.DragEnd)
            {
                //關閉被動
                m_OpenPassiveTrigger = false;

                //調用進入的方法
                OnClickButtonEvent();
            }
        };
        //Cure按鈕-點擊
        UIEventListener.Get(_Button).onClick += delegate (GameObject go) 
        {
            // OnClickButtonEvent sets SystemControl and only IE_FallDown sets PlayerControl again,
            // so this check ignores clicks for the whole dive and fall sequence, including one
            // started by the trigger path.
            if (m_PlayerControl._ControlMode == Player_Controller.ControlMode.SystemControl){
                // Returning here also skips the click sound, so a blocked click plays nothing.
                return;
            }
            // Only a stopped or walking player that is in swim idle or swim walk can start the
            // dive from a click; a player on land or mid-drag gets no response and no sound.
            if (m_PlayerControl._State == Player_Controller.State.Stop || m_PlayerControl._State == Player_Controller.State.Walk)
            {
                //IdleState為游泳或是WalkState為游泳
                if (m_PlayerControl._IdleState == Player_Controller.IdleState.SwimIdle || m_PlayerControl._WalkState == Player_Controller.WalkState.SwimWalk)
                {
                    //調用進入的方法
                    OnClickButtonEvent();

                    //播放點擊的音效
                    App.MgrAudio.Play("touch_blinking", false, 1, 1);
                }
            }
        };
    }

    //初始
    private void Init()
    {
        //Cure按鈕碰撞器
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        //Cure按鈕放大縮小
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        //Player
        m_Player = GameObject.FindGameObjectWithTag("Player");
        //Player控制
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        //攝影機跟隨
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
        //物品漂浮
        m_FloatingObject = m_Player.GetComponent<FloatingObject>();
    }

    //固定
    private void FixedUpdate()
    {
        //開始游動
        if (m_Dive)
        {
            //方向
            m_Dir = m_Target.position - m_Player.transform.position;
            //距離
            float dis = Vector3.Distance(m_Target.position, m_Player.transform.position);
            //Player移動
            m_Player.rigidbody2D.MovePosition(m_Player.rigidbody2D.position + m_Dir.normalized * m_Speed * Time.fixedDeltaTime);

            //移動的目標為開始進洞穴的位置,且進入和目標的距離小於最小距離
            if (m_Target == _StartTr && Mathf.Abs(dis) < m_MinDis)
            {
                //關閉剛體
                m_Player.rigidbody2D.isKinematic = true;
                //轉正Player
                m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
                //改變Player的位置
                m_Player.transform.position = _StartTr.position;

                //iTween-旋轉
                iTween.RotateTo(m_Player, new Vector3(0f, 0f, 0f), 0.5f);

                //停止游動
                m_Dive = false;

                //調用IE-再次游動
                StartCoroutine(IE_AgainDive()); 
            }

            //移動的目標為進入洞穴前的第一個Trigger,且進入和目標的距離小於最小距離
            if (m_Target == _EnterTr && Mathf.Abs(dis) < m_MinDis)
            {
                //關閉剛體
                m_Player.rigidbody2D.isKinematic = true;
                //改變Player的位置
                m_Player.transform.position = _EnterTr.position;

                //改變Player的SortingOrder
                m_Player.GetComponent<SpriteRenderer>().sortingOrder = 20;

                //改變原本Player前腳的原始Player的排序
                m_PlayerControl._FrontLegSp.sortingOrder = 21;

                //改變原本Player後腳的原始Player的排序
                m_PlayerControl._HindLegSp.sortingOrder = 19;

                //改變原本Player頭的原始Player的排序
                m_PlayerControl._HeadSp.sortingOrder = 21;

                //iTween-旋轉
                iTween.RotateTo(m_Player, new Vector3(0f, 0f, 0f), 0.2f);

                //停止播放游泳的音效
                if (App.MgrAudio.IsPlaying("diving_loop")) {
                    // This is the end of the last underwater leg, so the diving loop is silenced
                    // before the fall to _FallTr begins; IsPlaying is checked first so Stop runs
                    // only while the loop plays.
                    App.MgrAudio.Stop("diving_loop");
                }

                //停止游動
                m_Dive = false;

                //調用IE-洞穴掉落
                StartCoroutine(IE_FallDown());
            }
        }
    }

    //點擊按鈕-事件
    private void OnClickButtonEvent()
    {
        //關閉按鈕碰撞器
        m_ButtonCo.enabled = false;
        //關閉按鈕放大縮小
        m_ButtonScale.enabled = false;

        //讓按鈕淡出
        TweenAlpha.Begin(_Button, 0.2f, 0);

        //Player控制類型改為系統
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
        //改變狀態為潛水
        m_PlayerControl._State = Player_Controller.State.Dive;

        //Player層數
        m_PlayerControl.ChangePlayerSprierLayer(65);

        //關閉剛體
        m_Player.rigidbody2D.isKinematic = true;

        //改變游戲物件的剛體
        _Water._UsePhysics = false;

        //目標
        m_Target = _StartTr;

        //開始游泳
        m_PlayerControl._isDive = true;

        //調用IE-潛水
        StartCoroutine(IE_Dive());
    }

    //IE-洞穴掉落
    private IEnumerator IE_FallDown()
    {
        //等待0.2秒
        yield return new WaitForSeconds(0.2f);

        //關閉攝影機跟隨
        m_CameraFollow._IsFollow = false;
        //Vector3
        Vector3 v3 = new Vector3(_FallTr.position.x, _FallTr.position.y, m_CameraFollow.transform.position.z);
        //攝影機位移
        TweenPosition.Begin(m_CameraFollow.gameObject, 0.5f, v3);

        //等待0.5秒
        yield return new WaitForSeconds(0.5f);

        //改變Player的位置
        m_Player.transform.position = _FallTr.position;
        //開啟攝影機跟隨
        m_CameraFollow._IsFollow = true;

        //開啟剛體
        m_Player.rigidbody2D.isKinematic = false;
        //改變Player的剛體的速度
        m_Player.rigidbody2D.velocity = new Vector2(0, 0);

        //改變狀態為DragEnd
        m_PlayerControl._State = Player_Controller.State.DragEnd;

        //播放有划过水的音效
        App.MgrAudio.Play("swipe-collect", false, 1, 1);

        //等待1.2秒
        yield return new WaitForSeconds(1.2f);

        //開啟被動
        m_OpenPassiveTrigger = true;

        //沒有音效
        m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.None;

        //Player控制類型改為Player
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        //改變IdleState為陸地
        m_PlayerControl._IdleState = Player_Controller.IdleState.LandIdle;
        //改變狀態為待機
        m_PlayerControl._State = Player_Controller.State.Stop;

        //恢復游戲物件的類型
        _Water._Type = Water.Type.Interaction;

        //改變游戲物件的剛體
        _Water._UsePhysics = true;

        //物品漂浮-開啟固定選項
        m_FloatingObject._FixRotation = true;


        //開啟按鈕碰撞器
        m_ButtonCo.enabled = true;
        //開啟按鈕放大縮小
        m_ButtonScale.enabled = true;
        //讓按鈕淡入
        TweenAlpha.Begin(_Button, 0.2f, 1);
    }

    //IE-再次游泳
    private IEnumerator IE_AgainDive()
    {
        //等待0.2秒
        yield return new WaitForSeconds(0.2f);

        //目標
        m_Target = _EnterTr;

        //開始游泳
        m_PlayerControl._isDive = true;

        //調用IE-潛水
        StartCoroutine(IE_Dive());

        //等待0.6秒
        yield return new WaitForSeconds(0.6f);

        //播放水下冒泡泡的音效
        App.MgrAudio.Play("bubbles_underwater", false, 1, 1);
    }

    //IE-潛水
    private IEnumerator IE_Dive()
    {
        //等待0.3秒
        yield return new WaitForSeconds(0.3f);

        //關閉互動
        m_PlayerControl._State = Player_Controller.State.None;

        //改變-游戲物件的類型為動畫
        _Water._Type = Water.Type.Animation;

        //IdleState改為游泳Idle
        m_PlayerControl._IdleState = Player_Controller.IdleState.SwimIdle;

        //停止音效
        m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;

        //潛水
        PlayerDive();
    }

    //潛水
    public void PlayerDive()
    {
        //物品漂浮-關閉固定選項
        m_FloatingObject._FixRotation = false;

        //Player和目標的位置相減後以Mathf.Atan2求出弳度,再乘以180除以Mathf.PI轉換為角度
        float angle = Mathf.Atan2(m_Player.transform.position.x - m_Target.position.x, m_Player.transform.position.y - m_Target.position.y) * 180f / Mathf.PI;

        //判斷目標的X是否大於Player,是的話轉正Player、否的話反轉Player
        if (m_Target.position.x > m_Player.transform.position.x)
        {
            // Target to the right: keep localScale.x at 1. The angle above is Atan2(dx, dy) with
            // dx and dy taken as player minus target, so it is measured from the +Y axis; for a
            // player at (0,0) and a target at (1,-1) it is -45, and IE_StartDive turns that into a
            // Z rotation of -(-45)-90 = -45.
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            // Target level with or left of the player: flip with localScale.x = -1. For a target
            // at (-1,-1) from (0,0) the angle is 45 and IE_StartDive rotates to 90-45 = 45; a
            // target straight below gives angle 0, takes this branch, and rotates to 90.
            m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        //調用IE-潛水
        StartCoroutine(IE_StartDive(angle));
    }

    //IE-潛水
    private IEnumerator IE_StartDive(float angle)
    {
        //等待0.1秒
        yield return new WaitForSeconds(0.1f);

        //判斷角度是否小於0
        if (angle < 0)
        {
            //Player旋轉
            iTween.RotateTo(m_Player, new Vector3(0f, 0f, -angle - 90), 0.2f);
        }
        else
        {
            //Player旋轉
            iTween.RotateTo(m_Player, new Vector3(0f, 0f, 90 - angle), 0.2f);
        }


        //開始游動
        m_Dive = true;
    }
}
