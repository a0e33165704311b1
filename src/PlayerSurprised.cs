/*
 * Freezes the player in a surprised pose once per stay in this trigger, then returns control after
 * a random grumble. _Index is the counter shared with PanicMiceEvent: that script raises it, a
 * value of 1 starts the reaction here and moves it to 2 so it won't repeat, and the foot leaving
 * resets it to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSurprised : MonoBehaviour
{
    [HideInInspector]
    public int _Index;

    private Player_Controller m_PlayerControl;
    private UIDragObject m_UIDragObject;

    private void Start()
    {
        m_PlayerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Controller>();
        m_UIDragObject = GameObject.FindGameObjectWithTag("Player").GetComponent<UIDragObject>();
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // This is skipped while m_UIDragObject._IsMove is true. The drag component is disabled for
        // the reaction and re-enabled at the end of IE_RestPlayerState.
        if (other.tag == "Player_Foot" && m_UIDragObject._IsMove == false)
        {
            if (_Index == 1)
            {
                m_PlayerControl._ControlMode = Player_Controller.ControlMode.SystemControl;
                m_PlayerControl._State = Player_Controller.State.Surprised;
                m_UIDragObject.enabled = false;
                m_PlayerControl._Left = false;
                m_PlayerControl._Right = false;
                // Stops any earlier pending reset so only one restore timeline runs.
                StopAllCoroutines();
                StartCoroutine(IE_RestPlayerState());

                _Index++;
            }

            if (_Index > 0)
            {
                return;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player_Foot")
        {
            _Index = 0;
        }
    }

    private IEnumerator IE_RestPlayerState()
    {
        // Timeline: 1.6 s surprised, then the grumble, then 0.9 s before control returns, 2.5 s in
        // all.
        yield return new WaitForSeconds(1.6f);

        PlayerAngry();
        yield return new WaitForSeconds(0.9f);
        Debug.Log(" can drag");
        m_PlayerControl._ControlMode = Player_Controller.ControlMode.PlayerControl;
        m_PlayerControl._State = Player_Controller.State.Stop;
        m_UIDragObject.enabled = true;
        m_PlayerControl._PlayerAnimator.Play("Idle");
    }

    private void PlayerAngry()
    {
        // Integer Random.Range excludes its max, so n is 0, 1 or 2 and each clip has a
        // one-in-three chance.
        int n = UnityEngine.Random.Range(0, 3);
        if (n == 0)
        {
            App.MgrAudio.Play("m_en_1");
        }
        else if (n == 1)
        {
            App.MgrAudio.Play("m_en_2");
        }
        else if (n == 2)
        {
            App.MgrAudio.Play("m_en_3");
        }
    }
}
