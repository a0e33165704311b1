/*
 * Moves a fish in random hops inside a rectangle and turns it to face each hop. Start picks a
 * size, moves once and passes BigFishMove to App.MgrTool.RandomMethod with m_MoveTime for both
 * times. It also moves again whenever the object becomes visible. Each move chooses a clamped
 * target, sets _Dir, tweens there over m_MoveTime and then moves every fish in _SmallFishs.
 */
using UnityEngine;

public class BigFish : MonoBehaviour
{

    public enum Direction
    {
        Left,
        Right,

    }

    /// <summary>
    /// Facing is encoded in the sign of localScale.x: positive for Right, negative for Left.
    /// </summary>
    private Direction m_Dir;
    public Direction _Dir
    {
        get { return m_Dir; }
        set
        {
            // Only a real change plays the turn animation. The flipped scale is set inside the
            // lambda given to YieldMethod with 0.15, while m_Dir updates at once.
            if (value != m_Dir)
            {

                switch (value)
                {
                    case Direction.Left:
                        m_FishAni.Play("Fish_TurnAround");
                        App.MgrTool.YieldMethod(0.15f, () =>
                        {
                            m_Transform.localScale = new Vector3(-m_RandomValue, m_RandomValue, m_RandomValue);

                        });
                        break;
                    case Direction.Right:
                        m_FishAni.Play("Fish_TurnAround");
                        App.MgrTool.YieldMethod(0.15f, () =>
                        {
                            m_Transform.localScale = new Vector3(m_RandomValue, m_RandomValue, m_RandomValue);

                        });
                        break;
                }

                m_Dir = value;
            }

        }
    }
    [HideInInspector]
    public Vector3 _Target = Vector3.zero;

    public float m_LimitMinX = -15f;

    public float m_LimitMaxX = 12f;

    public float m_LimitMinY = -2f;

    public float m_LimitMaxY = 2f;

    public float m_MoveTime = 4f;

    public GameObject _TargetGo;

    public SmallFish[] _SmallFishs;

    private Transform m_Transform;
    private Vector2 m_MinPos = new Vector2(4, 1);
    private Vector2 m_MaxPos = new Vector2(7, 3);

    private Vector3 m_v3 = Vector3.zero;

    private Animator m_FishAni;

    int X_Dir;
    int Y_Dir;
    float X;
    float Y;


    private float m_RandomValue;

    void Start()
    {

        m_Transform = transform;
        m_Dir = Direction.Right;
        m_FishAni = GetComponent<Animator>();
        // Integer Random.Range excludes 17, so the scale is 1.2 to 1.6; the _Dir setter reuses it
        // when flipping.
        m_RandomValue = Random.Range(12, 17) * 0.1f;
        m_Transform.localScale = new Vector3(m_RandomValue, m_RandomValue, m_RandomValue);


        BigFishMove();
        App.MgrTool.RandomMethod(gameObject, BigFishMove, m_MoveTime, m_MoveTime);
        VisibleEvent.Get(gameObject).Event_BecameVisible += () =>
        {
            BigFishMove();
        };
    }

    void BigFishMove()
    {
        if (!renderer.isVisible) return;
        RandomPos();


    }

    void RandomPos()
    {
        m_v3 = Vector3.zero;

        X_Dir = App.MgrTool.RandomExcept(-1, 2, 0);
        Y_Dir = App.MgrTool.RandomExcept(-1, 2, 0);
        // Offsets are 4 to 7 and 1 to 3 units, with signs from X_Dir and Y_Dir, so an unclamped
        // hop is at least about 4.1 long.
        X = Random.Range(m_MinPos.x, m_MaxPos.x);
        Y = Random.Range(m_MinPos.y, m_MaxPos.y);
        m_v3 = new Vector3(X * X_Dir, Y * Y_Dir, 0f);
        _Target = m_Transform.localPosition + m_v3;
        // Limit receives a copy and writes the clamped value back into _Target.
        Limit(_Target);

        float dis = Vector3.Distance(_Target, m_Transform.localPosition);

        // Only clamping can bring a hop under 3 units. Example: at 11, 1.5 an offset of +5, +1
        // clamps to 12, 2, about 1.1 away, so a new offset is drawn.
        if (Mathf.Abs(dis) < 3f) { RandomPos(); return; }
        _TargetGo.transform.localPosition = _Target;

        if (_Target.x > m_Transform.localPosition.x)
            _Dir = Direction.Right;
        else
            _Dir = Direction.Left;
        TweenPosition.Begin(gameObject, m_MoveTime, _Target);


        for (int i = 0; i < _SmallFishs.Length; i++)
        {
            _SmallFishs[i].SmallFishMove();
        }

    }
    void Limit(Vector3 v3)
    {
        if (v3.x < m_LimitMinX)
        {
            v3.x = m_LimitMinX;
        }
        if (v3.x > m_LimitMaxX)
        {
            v3.x = m_LimitMaxX;
        }
        if (v3.y < m_LimitMinY)
        {
            v3.y = m_LimitMinY;
        }
        if (v3.y > m_LimitMaxY)
        {
            v3.y = m_LimitMaxY;
        }
        _Target = v3;
    }



}
