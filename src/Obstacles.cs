/*
 * Blocks leftward movement for the tagged Player while it stays in this trigger: a player moving
 * left is stopped and set to Idle, and _Left is cleared, but rightward movement passes.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour {

    void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Player") {
            Player_Controller player = other.GetComponent<Player_Controller>();
            if (player._Left) {
                player._State = Player_Controller.State.Stop;
                player._PlayerAnimator.Play("Idle");
                player._Left = false;
            }
        }
    }
}
