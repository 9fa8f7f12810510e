using System;
using UnityEngine;

// The tower-defence build HUD: the play / next-wave button, its triggers and the strategy camera.
public class JEBuilderMenu : MonoBehaviour {
	public static JEBuilderMenu Active;

	public ButtonClicked playButton;
	public OnTriggerInteraction onPlayStarted;
	public OnTriggerInteraction onPlayReset;
	public RTSControls rtsControls = new RTSControls();

	// The strategy camera glides to zeroPosition + offset * zoom; the scroll wheel zooms while AllowZoom.
	[Serializable]
	public class RTSControls {
		public Transform cameraTransform;
		public Vector3 offset = new Vector3(0, 10, -10);
		public float zoom = 1f;
		public bool AllowZoom = true;
		public Vector3 zeroPosition;

		public void SetZeroPosition(Vector3 position, bool instant) {
			zeroPosition = position;
		}

		public void Update() {
			if (AllowZoom) zoom = Mathf.Clamp(zoom - Input.GetAxis("Mouse ScrollWheel"), 0.5f, 2f);
			if (cameraTransform == null) return;
			Vector3 goal = zeroPosition + offset * zoom;
			cameraTransform.position += (goal - cameraTransform.position) * Mathf.Min(1f, 5f * Time.deltaTime);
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
