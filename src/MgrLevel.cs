using System.Collections;
using UnityEngine;

/// <summary>How a level is brought in; no loading screen or fade is drawn, so both load alike.</summary>
public enum LoadType
{
    StreamAsync,
    LoadingCacheStreamFadeAsync,
}

/// <summary>Loads levels by name.</summary>
public class MgrLevel : MonoBehaviour
{
    /// <summary>Loads the level delay seconds from now (at the end of this frame for 0).</summary>
    public void Load(string name, float delay, LoadType type)
    {
        StartCoroutine(IE_Load(name, delay));
    }

    IEnumerator IE_Load(string name, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        Application.LoadLevel(name);
    }
}
