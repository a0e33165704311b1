using UnityEngine;

/// <summary>
/// Base of each scene's manager: it becomes App.MgrScene when it wakes, and shows the purchase
/// state: Lock while the full game is not bought, Unlock once it is.
/// </summary>
public class MgrScene : MonoBehaviour
{
    void Awake()
    {
        App.MgrScene = this;
        if (App.MgrUnlock.CheckUnlock())
        {
            Unlock();
        }
        else
        {
            Lock();
        }
    }

    public virtual void Lock()
    {
    }

    public virtual void Unlock()
    {
    }
}
