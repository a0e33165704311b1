/*
 * Moves the player's sprite behind other sprites (sorting order -15) or in front of them (sorting
 * order 50).
 */
using UnityEngine;

public class ChangeSpriterLayer : MonoBehaviour {

    public GameObject _Player;
    
    void TrampolineAfter()
    {
        _Player.GetComponent<SpriteRenderer>().sortingOrder = -15;

    }

    void TrampolineBefore()
    {
        _Player.GetComponent<SpriteRenderer>().sortingOrder = 50;


    }

}
