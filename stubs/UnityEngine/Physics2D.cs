// Stand-in for Unity's engine: the 2D physics components, as data only (no simulation runs).

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 centerOfMass;
    }
}
