/*
 * Each frame, activates _Cane only while this object's renderer is visible to a camera.
 */
using UnityEngine;

public class CaneVisible : MonoBehaviour
{
    public GameObject _Cane;
	
	void Update () {
        if (renderer.isVisible) {
            _Cane.SetActive(true);
        }
        else {
            _Cane.SetActive(false);
        }
	}
}
