/*
 * Gives each fish a random size and draw order at start. Each time it becomes visible, after a
 * random delay, it swims to a random point near the big fish's target while turning to face the
 * way it goes.
 */
using UnityEngine;

public class SmallFish : MonoBehaviour {

    public enum Direction
    {
        Left,
        Right
    }

    private Direction m_Dir;

	public Direction _Dir
	{
		get { return m_Dir; }
		set
		{
			// Only a real change of direction plays the turn animation. m_Dir updates at once, but
			// the scale flip waits 0.15 s to line up with the animation; Left mirrors the fish
			// with a negative x scale.
			if (value != m_Dir)
			{
				switch (value)
				{
				case SmallFish.Direction.Left:
				    m_SmallFishAni.Play("Fish_TurnAround");
                    App.MgrTool.YieldMethod( 0.15f,()=> 
                    {
                        m_Transform.localScale = new Vector3( -m_RandomValue, m_RandomValue, m_RandomValue );
                    });
					break;
				case SmallFish.Direction.Right:
					m_SmallFishAni.Play("Fish_TurnAround");
                    App.MgrTool.YieldMethod( 0.15f,()=> 
                    {
                        m_Transform.localScale = new Vector3( m_RandomValue, m_RandomValue, m_RandomValue );
                    });
					break;
				}
				m_Dir = value;
			}
		}
	}


    public BigFish _BigFish;

    private Vector3 m_Target;

    private Transform m_Transform;
    private Animator m_SmallFishAni;
    private SpriteRenderer m_Sp;

    private int  X_Dir;
    private int  Y_Dir;
    private float X;
    private float Y;
    private float m_RandomValue;
    private float m_RandomTime;
    private int m_RandomOrder;

    private Vector3 m_v3 = Vector3.zero;
    private float m_MoveTime = 4f;

    void Start()
    {
        m_Transform = transform;
        m_Sp = GetComponent<SpriteRenderer>();
        // Random.Range with integers excludes the maximum, so the order is 11–23 and the size
        // below is 0.3–0.7.
        m_RandomOrder = Random.Range( 11, 24 );
        m_Sp.sortingOrder = m_RandomOrder;
        // The backing field is set directly, so the start plays no turn and matches the positive
        // scale.
        m_Dir = SmallFish.Direction.Right;
        m_SmallFishAni = GetComponent<Animator>();
        m_RandomValue = Random.Range( 3, 8) *0.1f;
        transform.localScale = new Vector3( m_RandomValue , m_RandomValue , m_RandomValue);

        VisibleEvent.Get( gameObject ).Event_BecameVisible += delegate ()
        {
            SmallFishMove();
        };
    }

    public void SmallFishMove()
    {

        // Start delay of 0.0–0.8 s in steps of 0.1.
        m_RandomTime = Random.Range(0, 9) *0.1f;

        App.MgrTool.YieldMethod( m_RandomTime , ()=> 
        {
            X_Dir = App.MgrTool.RandomExcept( -1 , 2 , 0 );
            Y_Dir = App.MgrTool.RandomExcept( -1 , 2 , 0 );
            // Each axis offset is 0.5–1.3 units, and its sign comes from the value RandomExcept
            // returns. For example, X = 0.9 with X_Dir = -1 puts the target 0.9 units left of the
            // big fish's target.
            X = Random.Range( 5 , 14 ) * 0.1f;
            Y = Random.Range( 5 , 14 ) * 0.1f;
            m_v3 = new Vector3( X * X_Dir , Y * Y_Dir , 0f );
            m_Target = _BigFish._TargetGo.transform.position + m_v3;
            float _Dis = Vector3.Distance(   m_Target , m_Transform.position );
            // A target more than 100 units away is reached by teleporting; the early return also
            // skips the facing change and the tween.
            if (Mathf.Abs(_Dis) > 100f)
            {
                m_Transform.position = m_Target;
                return;
            }
            if (m_Transform.position.x > m_Target.x)
            {
                _Dir = SmallFish.Direction.Left;
            }
            else
            {
                _Dir = SmallFish.Direction.Right; 
            }
            // True makes this a world-space tween, matching the world-space target, and it lasts 4
            // s.
            TweenPosition.Begin( gameObject ,  m_MoveTime , m_Target , true);
        });
    }
}
