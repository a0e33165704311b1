using System;
using UnityEngine;

/// <summary>
/// Raises its object's trigger messages as events, so that a script can listen to the triggers of
/// other objects; an event without a subscriber is no error.
/// </summary>
public class Collider2DEvent : MonoBehaviour
{
    public event Action<GameObject, Collider2D> Event_TriggerEnter2D;
    public event Action<GameObject, Collider2D> Event_TriggerStay2D;
    public event Action<GameObject, Collider2D> Event_TriggerExit2D;

    /// <summary>The Collider2DEvent on go, added if it has none.</summary>
    public static Collider2DEvent Get(GameObject go)
    {
        Collider2DEvent e = go.GetComponent<Collider2DEvent>();
        return e != null ? e : go.AddComponent<Collider2DEvent>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Raise(Event_TriggerEnter2D, other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        Raise(Event_TriggerStay2D, other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Raise(Event_TriggerExit2D, other);
    }

    void Raise(Action<GameObject, Collider2D> handler, Collider2D other)
    {
        if (handler != null)
        {
            handler(gameObject, other);
        }
    }
}
