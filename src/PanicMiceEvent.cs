/*
 * Spawns a short-lived mouse each time the player's foot enters this trigger while the player is
 * walking, and raises the linked PlayerSurprised counter so that component can react.
 * App.MgrPrefab creates the mouse under _LoadMiceParent. Its callback mirrors the mouse by side,
 * applies ChangeOrder, plays the panic animation and squeak, and starts the unload timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanicMiceEvent : MonoBehaviour
{
    public enum Order
    {
        Before,
        After,
    }
    /// <summary>
    /// _OR is read only by ChangeOrder. After leaves the prefab's own sorting orders untouched.
    /// </summary>
    public Order _OR = Order.After;

    public PlayerSurprised _PlayerSurprised;
    public GameObject _LoadMiceParent;

    private GameObject m_Mice;
    private Animator m_MiceAni;
    private Player_Controller m_PlayerControl;

    private void Start()
    {
        m_PlayerControl = GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Controller>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player_Foot" && m_PlayerControl._State == Player_Controller.State.Walk)
        {
            // A player to the right of the trigger gives the mouse x scale -1; otherwise it gets
            // 1. So the mouse is mirrored by the side the player came from.
            if (m_PlayerControl.transform.position.x > this.transform.position.x)
            {
                App.MgrPrefab.Create(_LoadMiceParent, "Mice Load", (mice) =>
                {
                    m_Mice = mice;
                    ChangeOrder();

                    m_Mice.transform.localScale = new Vector3(-1f, 1f, 1f);
                    m_MiceAni = m_Mice.GetComponent<Animator>();
                    m_MiceAni.Play("Mice_Panic");
                    App.MgrAudio.MultPlay("mouse_up", 1, 1);

                    StartCoroutine(IE_DestoryMice());
                });
                // This is counted right after the Create call, not inside its callback.
                // PlayerSurprised reacts when the count is 1, so the first mouse since the foot
                // last left that trigger causes the surprise.
                _PlayerSurprised._Index++;
            }
            else
            {
                App.MgrPrefab.Create(_LoadMiceParent, "Mice Load", (mice) =>
                {
                    m_Mice = mice;
                    ChangeOrder();

                    m_Mice.transform.localScale = new Vector3(1f, 1f, 1f);
                    m_MiceAni = m_Mice.GetComponent<Animator>();
                    m_MiceAni.Play("Mice_Panic");
                    App.MgrAudio.MultPlay("mouse_up", 1, 1);

                    StartCoroutine(IE_DestoryMice());
                });
                _PlayerSurprised._Index++;
            }
        }
    }

    /// <summary>
    /// Keeps only the latest mouse in m_Mice; each coroutine unloads the mouse it was started for.
    /// </summary>
    private IEnumerator IE_DestoryMice()
    {
        GameObject mice = m_Mice;
        // Timeline: the squeak comes after 1 s and the unload 0.3 s later, so each mouse lives 1.3
        // s from the start of its coroutine.
        yield return new WaitForSeconds(1f);

        App.MgrAudio.MultPlay("mouse_down", 1, 1);
        yield return new WaitForSeconds(0.3f);

        App.MgrPrefab.Unload(mice);
    }

    private void ChangeOrder()
    {
        switch (_OR)
        {
            case Order.Before:
                // Before puts the mouse body at sorting order 70 and its first two children at 85.
                // The prefab must have at least two children for this loop.
                m_Mice.GetComponent<SpriteRenderer>().sortingOrder = 70;
                for (int i = 0; i < 2; i++)
                {
                    m_Mice.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = 85;
                }
                break;

            case Order.After:
                break;
        }
    }
}
