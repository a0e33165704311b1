// Stand-in for Unity's engine: the 2D physics components, and plain physics run each fixed step
// after FixedUpdate: gravity, velocity and forces move the bodies, a falling body's solid collider
// stops on a solid collider that no moving body carries, and overlapping colliders send trigger
// messages. A body resting on a solid collider loses sideways speed by friction (Unity's default
// 0.4 x its gravity), down to 0. Colliders are axis-aligned boxes; no rotation dynamics or joints.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static HashSet<Pair> s_Touching = new HashSet<Pair>();

        struct Pair : IEquatable<Pair>
        {
            public Collider2D A, B;

            public bool Equals(Pair other) { return ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) * 31 + RuntimeHelpers.GetHashCode(B); }
        }

        internal static void Reset()
        {
            s_Touching.Clear();
        }

        /// <summary>One fixed step: moves the bodies (each first to where MovePosition asked), lands
        /// the falling ones and slows those that rest by friction, then sends
        /// OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D for the pairs whose overlap began,
        /// went on or ended.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider2D && ((Collider2D)c).enabled && !c.m_Destroyed)
                    {
                        colliders.Add((Collider2D)c);
                    }
                    else if (c is Rigidbody2D && !c.m_Destroyed)
                    {
                        bodies.Add((Rigidbody2D)c);
                    }
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                Move(body, colliders, dt);
            }

            // Each collider's box and body are worked out once for the step.
            int count = colliders.Count;
            Rect[] boxes = new Rect[count];
            Rigidbody2D[] owners = new Rigidbody2D[count];
            for (int i = 0; i < count; i++)
            {
                boxes[i] = colliders[i].Bounds;
                owners[i] = colliders[i].attachedRigidbody;
            }
            HashSet<Pair> touching = new HashSet<Pair>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ba = owners[i], bb = owners[j];
                    if ((a.isTrigger || b.isTrigger) && (ba != null || bb != null) && !ReferenceEquals(ba, bb) && Overlap(boxes[i], boxes[j]))
                    {
                        touching.Add(new Pair { A = a, B = b });
                    }
                }
            }
            HashSet<Pair> was = s_Touching;
            s_Touching = touching;
            foreach (Pair pair in touching)
            {
                Send(pair, was.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (Pair pair in was)
            {
                if (!touching.Contains(pair) && pair.A && pair.B)
                {
                    Send(pair, "OnTriggerExit2D");
                }
            }
        }

        static void Move(Rigidbody2D body, List<Collider2D> colliders, float dt)
        {
            if (body.m_MoveTo.HasValue)
            {
                body.transform.position = new Vector3(body.m_MoveTo.Value.x, body.m_MoveTo.Value.y, body.transform.position.z);
                body.m_MoveTo = null;
            }
            if (!body.isKinematic)
            {
                body.velocity += gravity * (body.gravityScale * dt);
            }
            body.transform.position += (Vector3)(body.velocity * dt);
            if (body.isKinematic || body.velocity.y > 0f)
            {
                return;
            }
            bool rests = false;
            foreach (Collider2D own in colliders)
            {
                if (own.isTrigger || !ReferenceEquals(own.attachedRigidbody, body))
                {
                    continue;
                }
                foreach (Collider2D floor in colliders)
                {
                    Rigidbody2D other = floor.attachedRigidbody;
                    if (floor.isTrigger || (other != null && !other.isKinematic) || !own.Overlaps(floor))
                    {
                        continue;
                    }
                    Rect mine = own.Bounds, under = floor.Bounds;
                    // It lands on top of what it falls into, not on what it walks into.
                    if (mine.center.y >= under.yMax)
                    {
                        body.transform.position += new Vector3(0f, under.yMax - mine.yMin, 0f);
                        body.velocity = new Vector2(body.velocity.x, 0f);
                        rests = true;
                    }
                }
            }
            if (rests)
            {
                float slow = 0.4f * Math.Abs(gravity.y * body.gravityScale) * dt;
                body.velocity = new Vector2(Math.Sign(body.velocity.x) * Math.Max(Math.Abs(body.velocity.x) - slow, 0f), 0f);
            }
        }

        internal static bool Overlap(Rect a, Rect b)
        {
            return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
        }

        static void Send(Pair pair, string message)
        {
            Send(pair.A, pair.B, message);
            Send(pair.B, pair.A, message);
        }

        /// <summary>The message goes to the collider's object, and to its body's object when the
        /// collider sits on a child of it.</summary>
        static void Send(Collider2D to, Collider2D other, string message)
        {
            to.gameObject.SendMessage(message, other);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject)
            {
                body.gameObject.SendMessage(message, other);
            }
        }
    }

    /// <summary>An axis-aligned rectangle: its lower left corner, width and height.</summary>
    internal struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }
        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The body on this object or the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>The collider's box in the world, scaled by its transform.</summary>
        internal Rect Bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = Size, offset = Offset;
                float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
                Vector3 c = transform.position + Vector3.Scale(scale, offset);
                return new Rect(c.x - w / 2f, c.y - h / 2f, w, h);
            }
        }

        /// <summary>The same box, as Unity gives it to scripts.</summary>
        public Bounds bounds
        {
            get
            {
                Rect box = Bounds;
                return new Bounds(new Vector3(box.center.x, box.center.y, transform.position.z), new Vector3(box.width, box.height, 0f));
            }
        }

        internal abstract Vector2 Size { get; }

        internal abstract Vector2 Offset { get; }

        internal bool Overlaps(Collider2D other)
        {
            return Physics2D.Overlap(Bounds, other.Bounds);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal override Vector2 Size { get { return size; } }
        internal override Vector2 Offset { get { return offset; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Size { get { return new Vector2(radius * 2f, radius * 2f); } }
        internal override Vector2 Offset { get { return new Vector2(0f, 0f); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 centerOfMass;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        bool m_IsKinematic;

        /// <summary>A kinematic body is moved only by its velocity and its transform: no gravity, no
        /// forces. Made kinematic, a body is taken out of physics control and stops where it is.</summary>
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                if (value && !m_IsKinematic)
                {
                    velocity = Vector2.zero;
                }
                m_IsKinematic = value;
            }
        }
        /// <summary>No rotation dynamics run, so these are kept and change nothing.</summary>
        public bool fixedAngle;
        public float angularDrag = 0.05f;

        public Vector2 position
        {
            get { return transform.position; }
        }

        internal Vector2? m_MoveTo;

        /// <summary>Puts the body there, keeping its depth, in its next physics step; of several
        /// calls before that step, the last is used.</summary>
        public void MovePosition(Vector2 position)
        {
            m_MoveTo = position;
        }

        /// <summary>Adds force / mass over one fixed step to the velocity.</summary>
        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                velocity += force * (Time.fixedDeltaTime / mass);
            }
        }
    }
}
