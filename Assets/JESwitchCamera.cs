/*
 * Keeps a static camera reference. Enabling sets it to this object's Camera, or to the main camera
 * if there is none. Disabling an object that has a camera resets it to the main camera.
 */
using UnityEngine;


public class JESwitchCamera : MonoBehaviour
{
    public static Camera activeGameCamera = null;

    void OnEnable()
    {
        Camera cam = gameObject.GetComponent<Camera>();
        if (cam != null)
        {
            activeGameCamera = cam;
        }
        else
        {
            activeGameCamera = Camera.main;
        }
    }

    void OnDisable()
    {
        Camera cam = gameObject.GetComponent<Camera>();
        if (cam != null)
        {
            activeGameCamera = Camera.main;
        }
    }
}
