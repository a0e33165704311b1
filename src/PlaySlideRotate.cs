/*
 * Spins this object around the z axis at _Speed degrees per second between Open and Close.
 */
using UnityEngine;

public class PlaySlideRotate : MonoBehaviour
{
    bool _IsRotate = false;
    public float _Speed = 257.1f;

    void FixedUpdate()
    {
        if (_IsRotate)
        {
            ControlPlayerRotate();
        }
    }

    // rotate
    void ControlPlayerRotate()
    {
        // The axis only gives direction; each step turns fixedDeltaTime × _Speed degrees, about
        // 5.1 at 0.02 s.
        transform.Rotate(new Vector3(0, 0, 720), Time.fixedDeltaTime * (_Speed));
    }

    public void Open()
    {
        transform.localRotation = Quaternion.identity;
        _IsRotate = true;
    }

    public void Close()
    {
        _IsRotate = false;
    }
}
