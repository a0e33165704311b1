using System;
using UnityEngine;

/// <summary>
/// Whether the full game is bought, as the app store answers, and the purchase of it. A purchase
/// that succeeds runs the callbacks waiting on it and unlocks the current scene.
/// </summary>
public class MgrUnlock : MonoBehaviour
{
    private Action m_OnUnlocked;

    void Awake()
    {
        Store.Bought += OnBought;
    }

    void OnDestroy()
    {
        Store.Bought -= OnBought;
    }

    public bool CheckUnlock()
    {
        return Store.IsBought;
    }

    /// <summary>True when bought; else starts a purchase, returns false, and runs onUnlocked only
    /// once a purchase succeeds.</summary>
    public bool CheckUnlock(Action onUnlocked)
    {
        if (CheckUnlock())
        {
            return true;
        }
        m_OnUnlocked += onUnlocked;
        Store.Purchase();
        return false;
    }

    void OnBought()
    {
        Action onUnlocked = m_OnUnlocked;
        m_OnUnlocked = null;
        if (onUnlocked != null)
        {
            onUnlocked();
        }
        if (App.MgrScene != null)
        {
            App.MgrScene.Unlock();
        }
    }
}
