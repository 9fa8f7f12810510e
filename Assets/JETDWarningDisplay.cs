/*
 * Shows wave info for a lane entrance and floats "+N AP" text for bonus points. Once onDisable's
 * object is active, LateUpdate resets that trigger and hides the whole display.
 */
using UnityEngine;
using Assets.Scripts.GUI.NGUI;

// A lane entrance's warning before a wave; triggering onDisable closes it.
public class JETDWarningDisplay : MonoBehaviour {
	public UIFollowTarget followTarget;
	public JETextDisplay apReceived;
	public JEConfirmDialog confDialog;
	public UILabel waveInfoText;
	public UISlider timeSlider;
	public OnTriggerInteraction onDisable;

	public void ExtraAP(int amount) {
		if (apReceived != null) apReceived.hudText.Add("+" + amount + " AP", Color.white, 2f);
	}

	void LateUpdate() {
		if (onDisable == null || !onDisable.gameObject.activeSelf) return;
		onDisable.ResetTrigger();
		gameObject.SetActive(false);
	}
}
