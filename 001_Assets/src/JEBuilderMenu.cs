using System;
using UnityEngine;

// The tower-defence build HUD: the play / next-wave button, its triggers and the strategy camera.
public class JEBuilderMenu : MonoBehaviour {
	public static JEBuilderMenu Active;

	public ButtonClicked playButton;
	public OnTriggerInteraction onPlayStarted;
	public OnTriggerInteraction onPlayReset;
	public RTSControls rtsControls = new RTSControls();

	// The strategy camera: it glides to zeroPosition + offset, the offset scaled by the zoom,
	// which the scroll wheel changes while AllowZoom.
	[Serializable]
	public class RTSControls {
		public Transform cameraTransform;
		public Vector3 offset = new Vector3(0, 10, -10);
		public float followSpeed = 5f;
		public float zoom = 1f;
		public float minZoom = 0.5f;
		public float maxZoom = 2f;
		public bool AllowZoom = true;
		public Vector3 zeroPosition;

		public void SetZeroPosition(Vector3 position, bool instant) {
			zeroPosition = position;
			if (instant && cameraTransform != null) cameraTransform.position = position + offset * zoom;
		}

		public void Update() {
			if (AllowZoom) zoom = Mathf.Max(minZoom, Mathf.Min(maxZoom, zoom - Input.GetAxis("Mouse ScrollWheel")));
			if (cameraTransform == null) return;
			Vector3 goal = zeroPosition + offset * zoom;
			cameraTransform.position += (goal - cameraTransform.position) * Mathf.Min(1f, followSpeed * Time.deltaTime);
		}
	}

	void Awake() {
		Active = this;
	}

	void OnDestroy() {
		if (Active == this) Active = null;
	}

	void LateUpdate() {
		rtsControls.Update();
	}
}
