// Stand-in for NGUI's UIDragObject, with the game's own fields: while dragging is allowed, each
// OnDrag step moves the object by the finger's move, and while pressed its body is kinematic, so
// the finger carries it; a disabled one does nothing.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
    /// <summary>Dragging is allowed.</summary>
    public bool _Move = true;

    /// <summary>The object is held by the finger.</summary>
    public bool _IsMove;

    /// <summary>The last drag step's move, in world units.</summary>
    public Vector3 _MoveDelta;

    /// <summary>A limit holds the object: drag steps do not move it.</summary>
    public bool _isLimit;

    Rigidbody2D m_Held;
    bool m_WasKinematic;

    /// <summary>A press starts without the limit and holds the body still; the release gives the
    /// body back as it was.</summary>
    void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }
        _IsMove = pressed && _Move;
        if (m_Held != null)
        {
            m_Held.isKinematic = m_WasKinematic;
            m_Held = null;
        }
        if (_IsMove)
        {
            _isLimit = false;
            m_Held = GetComponent<Rigidbody2D>();
            if (m_Held != null)
            {
                m_WasKinematic = m_Held.isKinematic;
                m_Held.isKinematic = true;
            }
        }
    }

    /// <summary>delta is the finger's move on screen, in pixels.</summary>
    void OnDrag(Vector2 delta)
    {
        if (!_Move || !enabled)
        {
            return;
        }
        _IsMove = true;
        Camera cam = Camera.main;
        _MoveDelta = cam.ScreenToWorldPoint(delta) - cam.ScreenToWorldPoint(Vector3.zero);
        if (!_isLimit)
        {
            transform.position += _MoveDelta;
        }
    }
}
