using UnityEngine;

/// <summary>
/// On a body that floats in Water; while _FixRotation it is kept upright.
/// </summary>
public class FloatingObject : MonoBehaviour
{
    public bool _FixRotation = true;

    void FixedUpdate()
    {
        if (_FixRotation)
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
