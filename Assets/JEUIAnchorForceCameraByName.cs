using UnityEngine;

//Since AnchorProvider sometime fails to find the appropriate camera, this
//forces the issue
[RequireComponent(typeof(UIAnchor))]
public class JEUIAnchorForceCameraByName : MonoBehaviour {
	UIAnchor anchor;
	
	void Awake()
	{
		anchor = GetComponent<UIAnchor>();
		anchor.uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);		
	}
	
	void Start()
	{
		// This runs again on Start and on every enable, so the camera follows the object's current
		// layer.
		Awake();
	}
	
	void OnEnable()
	{
		Awake();
	}
}
