// Stand-in for the iTween animation library: a tween put on the object turns it about z by the
// given angle, or the shorter way to the given angle, evenly over the given seconds of game time,
// and then removes itself. RotateTo sets the angle on its way each frame, whatever else turned the
// object meanwhile; a new RotateTo takes over from one still running on the object.
using UnityEngine;

public class iTween : MonoBehaviour
{
    float m_Angle, m_Time, m_Elapsed, m_From;
    bool m_To;

    /// <summary>Turns target by amount.z degrees more about z over time seconds.</summary>
    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Rotate(target, amount.z, time, false);
    }

    /// <summary>Turns target the shorter way to rotation.z degrees about z over time seconds.</summary>
    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.m_To)
            {
                running.enabled = false;
                Destroy(running);
            }
        }
        float from = target.transform.localRotation.eulerAngles.z;
        float turn = (rotation.z - from) % 360f;
        turn = turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
        Rotate(target, turn, time, true).m_From = from;
    }

    static iTween Rotate(GameObject target, float angle, float time, bool to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Angle = angle;
        tween.m_Time = time;
        tween.m_To = to;
        return tween;
    }

    /// <summary>The part of the turn done by now, 0 to 1.</summary>
    float Done
    {
        get { return m_Time <= 0f ? 1f : Mathf.Clamp(m_Elapsed / m_Time, 0f, 1f); }
    }

    void Update()
    {
        float was = Done;
        m_Elapsed += Time.deltaTime;
        if (m_To)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, m_From + m_Angle * Done);
        }
        else
        {
            transform.Rotate(new Vector3(0f, 0f, m_Angle * (Done - was)), Space.Self);
        }
        if (m_Elapsed >= m_Time)
        {
            Destroy(this);
        }
    }
}
