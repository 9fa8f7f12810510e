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
	public UILabel apLabel;

	public void ExtraAP(int amount) {
		apLabel.SafeSetText("+" + amount + " AP");
	}

	void LateUpdate() {
		if (onDisable == null || !onDisable.gameObject.activeSelf) return;
		onDisable.ResetTrigger();
		gameObject.SetActive(false);
	}
}
