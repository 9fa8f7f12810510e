/*
 * Gives static access to the cameras and GUI anchor of the last instance that ran Awake; reading
 * them before any Awake throws NullReferenceException.
 */
using UnityEngine;

public class JECameraManager : MonoBehaviour {
    public Camera gameCamera;
    public Camera uiCamera;
    public GameObject guiAnchor;

	private static JECameraManager cameraManager;

    public static Camera UICamera
    {
        get { return cameraManager.uiCamera; }
    }

    public static Camera GameCamera
    {
        get { return cameraManager.gameCamera; }
    }

    public static GameObject GUIAnchor
    {
        get { return cameraManager.guiAnchor; }
    }

    void Awake()
    {
        cameraManager = this;
    }
}
