// Stand-in for Unity's engine (UnityEngine.Object): the base of every engine object. As in Unity,
// a destroyed object equals null, `if (obj)` included.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_Destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Destroys obj at the end of this frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        /// <summary>Keeps the object's root across level loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            go.transform.root.gameObject.m_KeepOnLoad = true;
        }

        /// <summary>A copy of a GameObject in the scene; references inside the copied tree point at
        /// the copies.</summary>
        public static Object Instantiate(Object original)
        {
            return GameObject.Clone((GameObject)original);
        }
    }

    /// <summary>Fields marked with it are kept out of the inspector; nothing else changes.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
