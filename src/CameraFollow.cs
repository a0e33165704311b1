using UnityEngine;

/// <summary>
/// On the main camera: while _IsFollow, each frame puts the camera's x and y at the target's,
/// clamped to the level's bounds, keeping its z. The target is the dragon unless a script sets
/// another.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public bool _IsFollow = true;
    public Transform _Target;
    public Vector2 _MinXAndY;
    public Vector2 _MaxXAndY;

    void Start()
    {
        if (_Target == null)
        {
            _Target = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    void LateUpdate()
    {
        if (_IsFollow)
        {
            float x = Mathf.Clamp(_Target.position.x, _MinXAndY.x, _MaxXAndY.x);
            float y = Mathf.Clamp(_Target.position.y, _MinXAndY.y, _MaxXAndY.y);
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}
