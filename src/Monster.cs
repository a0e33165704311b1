/*
 * Patrols _Monster between the x positions of _LeftTr and _RightTr while _Move is set. Each
 * physics step moves it _Speed units per second in its current direction. Past an end marker it
 * mirrors the sprite and swaps _Left and _Right. Start sets it heading right.
 */
using UnityEngine;

public class Monster : MonoBehaviour {

    public GameObject _Monster;


    public Transform _LeftTr;
    public Transform _RightTr;

    [HideInInspector]
    public bool _Left;

    [HideInInspector]
    public bool _Right;

    [HideInInspector]
    public float _Speed = 2f;

    [HideInInspector]
    public bool _Move = true;
	
	// Use this for initialization
	void Start () {
        _Right = true;
	}
	
	void FixedUpdate () {

        if ( _Move == true )
        {
            if ( _Right == true )
            {
                _Monster.transform.Translate( Vector3.right * Time.fixedDeltaTime * _Speed );
                if ( _Monster.transform.localPosition.x > _RightTr.localPosition.x )
                {
                    _Monster.transform.localScale = new Vector3( -1f, 1f, 1f );
                    _Left = true;
                    _Right = false;
                }
            }
        }


        // This runs after the right-moving block, so on the step the monster turns at the right
        // end it also takes one step left.
        if ( _Move == true )
        {
            if ( _Left == true )
            {
                _Monster.transform.Translate( -Vector3.right * Time.fixedDeltaTime * _Speed );
                if ( _Monster.transform.localPosition.x < _LeftTr.localPosition.x )
                {
                    _Monster.transform.localScale = new Vector3( 1f, 1f, 1f );
                    _Right = true;
                    _Left = false;
                }
            }
        }
	}
}
