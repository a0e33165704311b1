using System;
using UnityEngine;

/// <summary>
/// Raises its object's visibility messages as events: the renderer came into or went out of the
/// camera's view.
/// </summary>
public class VisibleEvent : MonoBehaviour
{
    public event Action Event_BecameVisible;
    public event Action Event_BecameInvisible;

    /// <summary>The VisibleEvent on go, added if it has none.</summary>
    public static VisibleEvent Get(GameObject go)
    {
        VisibleEvent e = go.GetComponent<VisibleEvent>();
        return e != null ? e : go.AddComponent<VisibleEvent>();
    }

    void OnBecameVisible()
    {
        if (Event_BecameVisible != null)
        {
            Event_BecameVisible();
        }
    }

    void OnBecameInvisible()
    {
        if (Event_BecameInvisible != null)
        {
            Event_BecameInvisible();
        }
    }
}
