/*
 * Groups small actions for a digger sprite: switching its sorting order between 20 and 50, showing
 * or hiding _Rod, and playing engine and voice sounds through App.MgrAudio. Only the engine pair
 * shares state, through the clip name engine_loop_low.
 */
using UnityEngine;
using System.Collections;

public class ChangeDiggerState : MonoBehaviour
{
    public GameObject _Rod;
    private SpriteRenderer m_Sp;

    void Start()
    {
        m_Sp = GetComponent<SpriteRenderer>();
    }

    void ChangeSpriterLayer20()
    {
        m_Sp.sortingOrder = 20;
    }

    void ChangeSpriterLayer50()
    {
        m_Sp.sortingOrder = 50;
    }

    void HideRod()
    {
        _Rod.SetActive(false);
    }
    void ShowRod()
    {
        _Rod.SetActive(true);
    }




    void ExitAndFallDown()
    {
        App.MgrAudio.Play("jump_land", false);
    }

    void EngineStart()
    {
        App.MgrAudio.Play("engine_start", false);
        StartCoroutine(IE_EnterEngineIdle());
    }

    /// <summary>
    /// Starts the looping idle one second after the start sound, at volume 0.4; EngineClose stops
    /// that same clip name.
    /// </summary>
    IEnumerator IE_EnterEngineIdle()
    {
        yield return new WaitForSeconds(1f);
        App.MgrAudio.Play("engine_loop_low", true).volume = 0.4f;
    }


    void EngineClose()
    {
        App.MgrAudio.Stop("engine_loop_low");
        App.MgrAudio.Play("engine_stop", false);
    }



    void Smile()
    {
        // Random.Range with integers excludes 5, so rnd is 0 to 4 and each of the five clips has
        // equal odds.
        int rnd = Random.Range(0, 5);
        if (rnd == 0)
            App.MgrAudio.Play("m_aha_1", false);
        else if (rnd == 1)
            App.MgrAudio.Play("m_aha_3", false);
        else if (rnd == 2)
            App.MgrAudio.Play("m_aha_4", false);
        else if (rnd == 3)
            App.MgrAudio.Play("m_aha_7", false);
        else if (rnd == 4)
            App.MgrAudio.Play("m_aha_8", false);
    }



}
