using UnityEngine;
using System.Collections;
/// <summary>
/// The side is decided once per run in OnClickButtonEvent and read by IE_ArriveTarget and
/// IE_RestPlayer, which clears both flags after placing the player. Equal distances to both boats
/// fall to the else branch and pick the left one. LimitCamera clamps an end point into the
/// CameraFollow bounds and writes the result to X and Y, which IE_RestPlayer reads right after each
/// call; with bounds (0,0) to (20,5), an end point at (25,-3) gives X = 20 and Y = 0, while one at
/// (10,2) is used as it is.
/// </summary>
public class Player_Pearl : MonoBehaviour
{
    //玩家要上船的Pearl載入
    public GameObject _LoadPlayerPearl;

    //找船按鈕
    public GameObject _Button;

    //左邊的船
    public GameObject _LoadLeft;

    //右邊的船
    public GameObject _LoadRight;

    //撈起位置左
    public Transform _LeftEnd;

    //撈起位置右
    public Transform _RightEnd;

    //Pearl上的狀態
    public Animator _PearlAni;

    //水
    public Water _Water;

    //Player
    private GameObject m_Player;

    //目標
    private Transform m_Target;

    //船的狀態
    private Animator m_LoadPlayerPearlAni;

    //按鈕的Scale
    private TweenScale m_ButtonScale;

    //按鈕的碰撞點
    private Collider2D m_ButtonCo;

    //Player控制
    private Player_Controller m_PlayerControl;

    //物品漂流
    private FloatingObject m_FloatingObject;

    //攝影機跟隨
    private CameraFollow m_CameraFollow;

    //開始游動
    private bool m_Dive;

    //判斷是否是船的位置在左
    private bool m_Left;

    //判斷是否是船的位置在右
    private bool m_Right;

    //最後得到的X
    private float X;

    //最後得到的Y
    private float Y;

    //方向
    private Vector2 m_Dir = Vector2.zero;

    //被動Open的開關
    private bool m_OpenPassiveTrigger = true;

    //速度
    private float m_Speed = 5f;

    //最小的距離
    private float m_MinDis = 0.2f;

    //-------------------------

    //遊戲開始執行一次
    private void Start()
    {
        // Init must run before the handlers are attached, because both read m_PlayerControl. The
        // click handler checks only _Disable, so unlike the trigger handler it does not require
        // State DragEnd and does not clear m_OpenPassiveTrigger; the trigger path stays closed
        // until IE_RestPlayer sets that flag again.
        Init();
        //找船按鈕-進入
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
        //找船按鈕-點擊
        UIEventListener.Get(_Button).onClick += delegate (GameObject go)
        {
            //Player沒被關閉
            if (!m_PlayerControl._Disable)
            {
                //調用進入的方法
                OnClickButtonEvent();

                //播放點擊的音效
                App.MgrAudio.Play("touch_blinking", false, 1, 1);
            }
        };
    }

    //初始
    private void Init()
    {
        //Player
        m_Player = GameObject.FindGameObjectWithTag("Player");
        //Player控制
        m_PlayerControl = m_Player.GetComponent<Player_Controller>();
        //物品漂流
        m_FloatingObject = m_Player.GetComponent<FloatingObject>();
        //按鈕的碰撞點
        m_ButtonCo = _Button.GetComponent<Collider2D>();
        //按鈕的Scale
        m_ButtonScale = _Button.GetComponent<TweenScale>();
        //攝影機跟隨
        m_CameraFollow = Camera.main.GetComponent<CameraFollow>();
    }

    //固定
    private void FixedUpdate()
    {
        //判斷開始游動是否為真
        if (m_Dive)
        {
            //方向
            m_Dir = m_Target.position - m_Player.transform.position;
            //距離
            float dis = Vector3.Distance(m_Target.position, m_Player.transform.position);
            //播放者的剛體移動方法
            m_Player.rigidbody2D.MovePosition(m_Player.rigidbody2D.position + m_Dir.normalized * m_Speed * Time.fixedDeltaTime);
            //判斷距離
            if (Mathf.Abs(dis) < m_MinDis)
            {
                //關閉剛體
                m_Player.rigidbody2D.isKinematic = true;

                //轉正
                m_Player.transform.localScale = new Vector3(-1f, 1f, 1f);

                //改變位置
                m_Player.transform.position = m_Target.position;

                //調用到達目標的方法
                StartCoroutine(IE_ArriveTarget());

                //讓玩家慢慢旋轉回來
                iTween.RotateTo(m_Player, new Vector3(0f, 0f, 0f), 0.5f);

                //關閉游動
                m_Dive = false;
            }
        }
    }

    //點擊按鈕-事件
    private void OnClickButtonEvent()
    {
        //關閉碰撞器
        m_ButtonCo.enabled = false;

        //關閉Scale
        m_ButtonScale.enabled = false;

        //讓按鈕淡出
        TweenAlpha.Begin(_Button, 0.2f, 0);

        //改變Control的類型為系統控制
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;

        //改變Control的狀態為潛水
        m_PlayerControl._State = Player_Controller.State.Dive;

        //改變Control的圖層
        m_PlayerControl.ChangePlayerSprierLayer(65);

        //關閉剛體
        m_Player.rigidbody2D.isKinematic = true;

        //使物品漂浮關閉
        _Water._UsePhysics = false;

        //左邊物件和玩家的距離,取點到船的距離
        float dis1 = Vector3.Distance(m_Player.transform.position, _LoadLeft.transform.position);
        //右邊物件和玩家的距離
        float dis2 = Vector3.Distance(m_Player.transform.position, _LoadRight.transform.position);

        //判斷dis2是否小於dis1
        if (Mathf.Abs(dis2) < Mathf.Abs(dis1))
        {
            //位置在右
            m_Right = true;

            //改變方向
            m_Target = _LoadRight.transform;

            //開始游動
            m_PlayerControl._isDive = true;

            //調用IE-潛水
            StartCoroutine(IE_Dive());
        }
        else
        {
            //位置在左
            m_Left = true;

            //改變方向
            m_Target = _LoadLeft.transform;

            //開始游動
            m_PlayerControl._isDive = true;

            //調用IE-潛水
            StartCoroutine(IE_Dive());
        }
    }

    //IE-潛水
    private IEnumerator IE_Dive()
    {
        //等待0.3秒
        yield return new WaitForSeconds(0.3f);

        //改變狀態-沒有狀態
        m_PlayerControl._State = Player_Controller.State.None;

        //改變游戲物件的類型-動畫
        _Water._Type = Water.Type.Animation;

        //改變Player的Idlestate
        m_PlayerControl._IdleState = Player_Controller.IdleState.SwimIdle;

        //讓Player不播放音效
        m_PlayerControl._PlayerAudio = Player_Controller.PlayerAudio.Stop;

        //調用玩家潛水的方法
        PlayerDive();
    }

    //玩家潛水
    public void PlayerDive()
    {
        //關閉物品漂浮
        m_FloatingObject._FixRotation = false;
        //Player和目標的位置相減後轉換為角度
        float angle = Mathf.Atan2(m_Player.transform.position.x - m_Target.position.x, m_Player.transform.position.y - m_Target.position.y) * 180f / Mathf.PI;

        //目標X軸比玩家X軸大？轉正:反轉
        if (m_Target.position.x > m_Player.transform.position.x)
        {
            // Target to the right of the player: localScale.x = 1. The angle is Atan2(dx, dy) with
            // dx and dy taken as player minus target, in degrees measured from +Y; a player at
            // (0,0) swimming to a boat at (3,3) gives dx = -3, dy = -3, angle -135, and
            // IE_StartDive rotates to -(-135)-90 = 45.
            m_Player.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            // Target level with or left of the player: localScale.x = -1. For a boat at (-3,3)
            // from (0,0), dx = 3, dy = -3, angle 135, and the rotation is 90-135 = -45, so the
            // flip and the sign change in IE_StartDive give the two sides mirrored poses.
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

        //角度<0？
        if (angle < 0)
        {
            //更新玩家角度
            iTween.RotateTo(m_Player, new Vector3(0f, 0f, -angle - 90), 0.2f);
        }
        else
        {
            //更新玩家角度
            iTween.RotateTo(m_Player, new Vector3(0f, 0f, 90 - angle), 0.2f);
        }
        //開始游動
        m_Dive = true;
    }

    //IE-到達目標
    private IEnumerator IE_ArriveTarget()
    {
        //等待0.5秒
        yield return new WaitForSeconds(0.5f);

        //停止播放游泳的音效
        if (App.MgrAudio.IsPlaying("diving_loop")) {
            // IsPlaying is checked so Stop runs only while the loop plays. The branches on m_Left
            // and m_Right below do the same work under different boats; the callback that receives
            // the spawned instance hides the player and starts IE_RestPlayer, so its 3 s wait
            // begins when the prefab is delivered, not when the player arrived. IE_RestPlayer
            // later plays the diving loop again for 1 s before the splash sound.
            App.MgrAudio.Stop("diving_loop");
        }

        //改變狀態
        m_PlayerControl._State = Player_Controller.State.Stop;

        //讓玩家播Idle的動畫
        m_PlayerControl._PlayerAnimator.Play("Idle");

        //判斷M_LEFT是否為真
        if (m_Left)
        {
            //創建LoadPlayerPearl
            App.MgrPrefab.Create(_LoadLeft, "Player_Pearl Load", delegate (GameObject playerPearl) {
                //LoadPlayerPearl
                _LoadPlayerPearl = playerPearl;
                //LoadPlayerPearl位置
                _LoadPlayerPearl.transform.localPosition = new Vector3(0, 0, 0);
                //LoadPlayerPearlsize
                _LoadPlayerPearl.transform.localScale = new Vector3(1, 1, 1);
                //讀取LoadPlayerPearl的Animator
                m_LoadPlayerPearlAni = _LoadPlayerPearl.GetComponent<Animator>();
                //LoadPlayerPearl播放Player_Pearl動畫
                m_LoadPlayerPearlAni.Play("Player_Pearl");
                //_PearlAni的播放動畫
                _PearlAni.Play("Pearl");
                //關閉Player
                m_Player.SetActive(false);
                //調用REST的方法
                StartCoroutine(IE_RestPlayer());
            }, PrefabFrom.Auto);
        }
        //判斷右邊是否為真
        if (m_Right)
        {
            //創建LoadPlayerPearl
            App.MgrPrefab.Create(_LoadRight, "Player_Pearl Load", delegate (GameObject playerPearl) {
                //LoadPlayerPearl
                _LoadPlayerPearl = playerPearl;
                //LoadPlayerPearl位置
                _LoadPlayerPearl.transform.localPosition = new Vector3(0, 0, 0);
                //LoadPlayerPearlsize
                _LoadPlayerPearl.transform.localScale = new Vector3(1, 1, 1);
                //讀取LoadPlayerPearl的Animator
                m_LoadPlayerPearlAni = _LoadPlayerPearl.GetComponent<Animator>();
                //LoadPlayerPearl播放Player_Pearl的動畫
                m_LoadPlayerPearlAni.Play("Player_Pearl");
                //_PearlAni的播放動畫
                _PearlAni.Play("Pearl");
                //關閉Player
                m_Player.SetActive(false);
                //調用REST的方法
                StartCoroutine(IE_RestPlayer());
            }, PrefabFrom.Auto);
        }
    }

    //恢復
    private IEnumerator IE_RestPlayer()
    {
        //等待3秒
        yield return new WaitForSeconds(3f);

        //關閉攝影機跟隨
        m_CameraFollow._IsFollow = false;

        //判斷是否為左
        if (m_Left)
        {
            //鏡頭X和Y限制
            LimitCamera(_LeftEnd);

            //取得得X和Y再賦予給Vector3
            Vector3 v3 = new Vector3(X, Y, m_CameraFollow.transform.position.z);

            //讓鏡頭移動
            TweenPosition.Begin(m_CameraFollow.gameObject, 0.4f, v3);
        }

        //判斷是否為右
        if (m_Right)
        {
            //鏡頭X和Y限制
            LimitCamera(_RightEnd);

            //取得得X和Y再賦予給Vector3
            Vector3 v3 = new Vector3(X, Y, m_CameraFollow.transform.position.z);

            //讓鏡頭移動
            TweenPosition.Begin(m_CameraFollow.gameObject, 0.4f, v3);
        }

        //等待0.5秒
        yield return new WaitForSeconds(0.5f);

        //判斷是否為左
        if (m_Left)
        {
            //讓Player位置為LeftEnd
            m_Player.transform.position = _LeftEnd.position;
            //讓Player正向
            m_Player.transform.localScale = new Vector3(1, 1, 1);
            //關閉左
            m_Left = false;
        }

        //判斷是否為右
        if (m_Right)
        {
            //讓Player位置為RightEnd
            m_Player.transform.position = _RightEnd.position;
            //讓Player反向
            m_Player.transform.localScale = new Vector3(-1, 1, 1);
            //關閉右
            m_Right = false;
        }

        //開啟Player
        m_Player.SetActive(true);

        //移除載入的PLayer
        App.MgrPrefab.Unload(_LoadPlayerPearl, 0f);

        //讓動畫停止
        _PearlAni.Play("Empty");

        //再次開啟碰撞器
        m_ButtonCo.enabled = true;

        //再次開啟Scale
        m_ButtonScale.enabled = true;

        //讓按鈕淡入
        TweenAlpha.Begin(_Button, 0.2f, 1);

        //在次啟用開始的開關
        m_OpenPassiveTrigger = true;

        //開啟攝影機跟隨
        m_CameraFollow._IsFollow = true;

        //讓Player恢復控制
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;

        //讓Player不進行狀態
        m_PlayerControl._State = Player_Controller.State.Stop;

        //進行潛水
        m_PlayerControl._isDive = true;

        //開啟剛體
        m_Player.rigidbody2D.isKinematic = false;

        //播放音效
        App.MgrAudio.Play("diving_loop", false, 1, 1);

        //啟用物品漂浮
        m_FloatingObject._FixRotation = true;

        //啟用游戲物件的Rigibody2D
        _Water._UsePhysics = true;

        //恢复游戏物件的类型
        _Water._Type = Water.Type.Interaction;

        //等待一秒
        yield return new WaitForSeconds(1f);

        //關閉音效
        if (App.MgrAudio.IsPlaying("diving_loop"))
        {
            App.MgrAudio.Stop("diving_loop");
        }
        //播放游出水面音效
        App.MgrAudio.Play("water-splash_out", false, 1, 1);

        //關閉潛水
        m_PlayerControl._isDive = false;

        //改變Player層數
        m_PlayerControl.ChangePlayerSprierLayer(50);
    }

    //鏡頭X和Y限制
    private void LimitCamera(Transform target)
    {
        //左
        if (target.position.x < m_CameraFollow._MinXAndY.x)
        {
            //最後得到的X等於最小的X
            X = m_CameraFollow._MinXAndY.x;
        }
        else if (target.position.x > m_CameraFollow._MaxXAndY.x)
        {
            //最後得到的X等於最大的X
            X = m_CameraFollow._MaxXAndY.x;
        }
        else
        {
            //最後得到的X等於目標位置的X
            X = target.position.x;
        }

        //小於最小的Y
        if (target.position.y < m_CameraFollow._MinXAndY.y)
        {
            //最後得到的Y等於最小的Y
            Y = m_CameraFollow._MinXAndY.y;
        }
        else if (target.position.y > m_CameraFollow._MaxXAndY.y)
        {
            //最後得到的Y等於最大的Y
            Y = m_CameraFollow._MaxXAndY.y;
        }
        else
        {
            //最後得到的Y等於目標位置的Y
            Y = target.position.y;
        }
    }
}
