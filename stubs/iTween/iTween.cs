// Stand-in for the iTween animation library: a tween put on the object turns it about z by the
// given angle, or the shorter way to the given angle, evenly over the given seconds of game time,
// and then removes itself. A new RotateTo takes over from one still running on the object.
using UnityEngine;

public class iTween : MonoBehaviour
{
    float m_Angle, m_Time, m_Elapsed;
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
        float turn = (rotation.z - target.transform.localRotation.eulerAngles.z) % 360f;
        turn = turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
        Rotate(target, turn, time, true);
    }

    static void Rotate(GameObject target, float angle, float time, bool to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Angle = angle;
        tween.m_Time = time;
        tween.m_To = to;
    }

    void Update()
    {
        float step = m_Time <= 0f ? 1f : Mathf.Clamp(Time.deltaTime, 0f, m_Time - m_Elapsed) / m_Time;
        m_Elapsed += Time.deltaTime;
        transform.Rotate(new Vector3(0f, 0f, m_Angle * step), Space.Self);
        if (m_Elapsed >= m_Time)
        {
            Destroy(this);
        }
    }
}
