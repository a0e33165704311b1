// Stand-in for NGUI's UICamera, a component on the main camera: which object lies under the touch.
// The host sets both when it touches; nothing is ray-cast.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The object under the touch.</summary>
    public static GameObject hoveredObject;

    /// <summary>The object the current touch event is about.</summary>
    public static GameObject currentObject;

    /// <summary>The object under the touch, as hoveredObject holds it.</summary>
    public static GameObject GetHoverdObject()
    {
        return hoveredObject;
    }
}
