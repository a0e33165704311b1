using UnityEngine;

/// <summary>
/// On each "Water"-tagged trigger. While _UsePhysics, it holds up the floating bodies inside it, so
/// that a swimming dragon does not sink, and brings up those that lie deeper; scripts switch it
/// off, and to Animation, while the dragon is dragged over it or dives.
/// </summary>
public class Water : MonoBehaviour
{
    public enum Type
    {
        Animation,
        Interaction,
    }

    public Type _Type = Type.Interaction;
    public bool _UsePhysics = true;

    // How fast a body with a collider wholly under the water rises, in units a second.
    float m_RiseSpeed = 6f;

    void OnTriggerStay2D(Collider2D other)
    {
        Rigidbody2D body = other.attachedRigidbody;
        if (!_UsePhysics || body == null || body.isKinematic || body.GetComponent<FloatingObject>() == null)
        {
            return;
        }
        // Its sinking stops: it keeps just the speed that the next step's gravity takes away.
        float hold = -Physics2D.gravity.y * body.gravityScale * Time.fixedDeltaTime;
        if (body.velocity.y < hold)
        {
            body.velocity = new Vector2(body.velocity.x, hold);
        }
        // Deeper than a dropped body floats, with this collider wholly under the water's top, it
        // rises till that collider reaches the top: a dived dragon surfaces.
        float depth = GetComponent<Collider2D>().bounds.max.y - other.bounds.max.y;
        if (depth > 0f)
        {
            body.MovePosition(body.position + new Vector2(0f, Mathf.Clamp(depth, 0f, m_RiseSpeed * Time.fixedDeltaTime)));
        }
    }
}
