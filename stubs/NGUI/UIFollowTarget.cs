// Stand-in for NGUI (UIFollowTarget, with the project's HUDText field)
using UnityEngine;

public class UIFollowTarget : MonoBehaviour {
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public HUDText special;

	void Start() {
		if (target != null && gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void LateUpdate() {
		if (target == null || gameCamera == null || uiCamera == null) return;
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		// This stub leaves the widget where it was when the target is behind the camera, unlike
		// NGUI, which also hides it.
		if (!gameCamera.orthographic && pos.z <= 0f) return;
		transform.position = uiCamera.ViewportToWorldPoint(pos);
		pos = transform.localPosition;
		pos.x = Mathf.FloorToInt(pos.x);
		pos.y = Mathf.FloorToInt(pos.y);
		pos.z = 0f;
		transform.localPosition = pos;
	}
}
