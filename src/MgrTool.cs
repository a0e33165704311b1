using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Timing helpers that run on the App object, so they go on across level loads unless tied to an
/// owner.
/// </summary>
public class MgrTool : MonoBehaviour
{
    /// <summary>Calls action after each random wait of min to max seconds, while owner lives.</summary>
    public void RandomMethod(GameObject owner, Action action, float min, float max)
    {
        RandomMethod(owner, (float wait) => action(), min, max);
    }

    /// <summary>As above, handing action the wait that passed.</summary>
    public void RandomMethod(GameObject owner, Action<float> action, float min, float max)
    {
        StartCoroutine(IE_RandomMethod(owner, action, min, max));
    }

    IEnumerator IE_RandomMethod(GameObject owner, Action<float> action, float min, float max)
    {
        while (owner)
        {
            float wait = UnityEngine.Random.Range(min, max);
            yield return new WaitForSeconds(wait);
            if (owner)
            {
                action(wait);
            }
        }
    }

    /// <summary>Calls action once, delay seconds from now.</summary>
    public void YieldMethod(float delay, Action action)
    {
        StartCoroutine(IE_YieldMethod(delay, action));
    }

    IEnumerator IE_YieldMethod(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>After delay seconds, go swells to 1.2 times its scale and settles back: the press
    /// feedback of a button.</summary>
    public void TweenShake(GameObject go, float delay)
    {
        StartCoroutine(IE_TweenShake(go, delay));
    }

    IEnumerator IE_TweenShake(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        Vector3 scale = go.transform.localScale;
        TweenScale.Begin(go, 0.1f, scale * 1.2f);
        yield return new WaitForSeconds(0.1f);
        if (go)
        {
            TweenScale.Begin(go, 0.1f, scale);
        }
    }

    /// <summary>A random int from min up to but not including max, other than except.</summary>
    public int RandomExcept(int min, int max, int except)
    {
        int value;
        do
        {
            value = UnityEngine.Random.Range(min, max);
        }
        while (value == except);
        return value;
    }
}
