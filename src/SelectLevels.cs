/*
 * Drives one island button on a level select screen. Awake starts the music and schedules the
 * dragon's start animation with a delay set by island type. It enables input on the shared
 * _MS._CanControl flag through a 1-second YieldMethod call and registers a repeating idle
 * animation. A press plays feedback and, when the island is free or App.MgrUnlock.CheckUnlock()
 * passes, loads the scene named after this GameObject and disables input.
 */
using UnityEngine;

public class SelectLevels : MonoBehaviour
{


    public PayMode _PayMode;

    public enum PayMode
    {
        Free,
        Pay,

    }

    public enum IslandType
    {
        Forest,
        Mountain,
        SkyIsland,
    }

    public IslandType _Island;

    public GameObject _Dragon;
    public GameObject _Lock;

    public MS_SL _MS;

    private Animator m_DragonAni;

    void Awake()
    {
        App.MgrAudio.Play("amusement-park_loop2", true);
        m_DragonAni = _Dragon.GetComponent<Animator>();
        PlayStartAni();

        App.MgrTool.YieldMethod(1f, () =>
        {
            _MS._CanControl = true;

        });

        App.MgrTool.RandomMethod(gameObject, () =>
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                m_DragonAni.Play("DragonLoop");


            }
            
            
        }, 3f, 5f);
    }

    void PlayStartAni()
    {

        // Delays of 0.2, 0.4 and 0.6 for Forest, SkyIsland and Mountain start the dragons at
        // different times; locked paid islands never play it.
        if (_Island == IslandType.Forest)
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                App.MgrTool.YieldMethod(0.2f, () =>
                {
                    m_DragonAni.Play("DragonStart");
                });
            }


        }
        else if (_Island == IslandType.SkyIsland)
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                App.MgrTool.YieldMethod(0.4f, () =>
     {
         m_DragonAni.Play("DragonStart");


     });
            }

        }
        else if (_Island == IslandType.Mountain)
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                App.MgrTool.YieldMethod(0.6f, () =>
                {
                    m_DragonAni.Play("DragonStart");



                });
            }
        }

    }


    void OnPress(bool down)
    {
        // Presses are ignored until Awake's delayed call sets _CanControl, and again once a load
        // has started.
        if (down && _MS._CanControl)
        {

            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                m_DragonAni.Play("DragonCall");
            }
            // The click sound and shake run even for locked islands, so a press still gets
            // feedback without loading.
            App.MgrAudio.Play("stage_click", false);
            DragonAudio();
            App.MgrTool.TweenShake(gameObject, 0f);
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                App.MgrLevel.Load(gameObject.name, 0.5f, LoadType.LoadingCacheStreamFadeAsync);
                // Clearing the shared flag blocks further presses on any button using the same
                // _MS, so only one load begins.
                _MS._CanControl = false;
            }
        }
    }

    void DragonAudio()
    {
        // Each island has its own clip; locked paid islands play none.
        if (_Island == IslandType.Forest)
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                App.MgrAudio.Play("dino_island_2", false);
            }

        }
        else if (_Island == IslandType.SkyIsland)
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {
                App.MgrAudio.Play("dino_island_3", false);
            }

        }
        else if (_Island == IslandType.Mountain)
        {
            if (_PayMode == PayMode.Free || App.MgrUnlock.CheckUnlock())
            {

                App.MgrAudio.Play("dino_island_1", false);
            }
        }

    }
}
