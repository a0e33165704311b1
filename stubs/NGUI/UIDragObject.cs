// Stand-in for NGUI's UIDragObject, with the game's own fields: while dragging is allowed, each
// OnDrag step moves the object by the finger's move; a disabled one does nothing.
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

    void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }
        _IsMove = pressed && _Move;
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
