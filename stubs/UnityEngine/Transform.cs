// Stand-in for Unity's engine (UnityEngine.Transform): local values, with world values composed
// from the parent chain (for a 2D game: rotation about z, scale per axis).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self,
    }

    public sealed class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                bool wasActive = gameObject.activeInHierarchy;
                if (m_Parent != null)
                {
                    m_Parent.m_Children.Remove(this);
                }
                m_Parent = value;
                if (value != null)
                {
                    value.m_Children.Add(this);
                }
                localScale = value == null ? scale : Divide(scale, value.lossyScale);
                rotation = rot;
                position = pos;
                if (gameObject.activeInHierarchy != wasActive)
                {
                    Engine.HierarchyActiveChanged(gameObject, !wasActive);
                }
            }
        }

        /// <summary>A zero quaternion, which the scripts set to reset a rotation, stands for no
        /// rotation.</summary>
        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                bool zero = value.x == 0f && value.y == 0f && value.z == 0f && value.w == 0f;
                m_LocalRotation = zero ? Quaternion.identity : value;
            }
        }

        /// <summary>Turns by eulers.z degrees about z; in 2D the turn is the same in either space.</summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            localRotation = localRotation * Quaternion.Euler(0f, 0f, eulers.z);
        }

        /// <summary>Turns by angle degrees about axis; in 2D only the axis's z direction counts.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.Euler(0f, 0f, axis.z < 0f ? -angle : angle);
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public Vector3 position
        {
            get
            {
                return m_Parent == null ? localPosition
                    : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            }
            set
            {
                localPosition = m_Parent == null ? value
                    : Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        /// <summary>Moves along the object's own axes (its rotation, not its scale).</summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
