// Stand-in for NGUI's tweens: each moves one value of its object linearly from where it was to `to`
// over `duration` seconds of game time; `enabled` pauses it, and it disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float m_Elapsed;

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float factor = duration <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / duration);
        Sample(factor);
        if (factor >= 1f)
        {
            enabled = false;
        }
    }

    protected abstract void Sample(float factor);

    /// <summary>The tween of type T on go, added if it has none, set to start from now.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.m_Elapsed = 0f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    /// <summary>Moves the world position instead of the local one.</summary>
    public bool worldSpace;

    Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void Sample(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin(go, duration, pos, false);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.worldSpace = worldSpace;
        tween.from = tween.value;
        tween.to = pos;
        return tween;
    }
}

/// <summary>Fades the alpha of the object's SpriteRenderer colour.</summary>
public class TweenAlpha : UITweener
{
    public float from, to;

    protected override void Sample(float factor)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, from + (to - from) * factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = go.GetComponent<SpriteRenderer>().color.a;
        tween.to = alpha;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

/// <summary>Turns the object about z through euler angles, from its own to the target's.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, from.z + (to.z - from.z) * factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.from = go.transform.localRotation.eulerAngles;
        tween.to = rot.eulerAngles;
        return tween;
    }
}
