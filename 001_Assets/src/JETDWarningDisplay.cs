using UnityEngine;
using Assets.Scripts.GUI.NGUI;

// The warning shown at a lane entrance before a wave: the coming units, a countdown slider and a
// dialog that calls the wave early; ExtraAP shows the bonus paid for it. Triggering onDisable closes it.
public class JETDWarningDisplay : MonoBehaviour {
	public UIFollowTarget followTarget;
	public JETextDisplay apReceived;
	public JEConfirmDialog confDialog;
	public UILabel waveInfoText;
	public UISlider timeSlider;
	public OnTriggerInteraction onDisable;
	public UILabel apLabel;
	public string apFormat = "+{0} AP";

	public void ExtraAP(int amount) {
		apLabel.SafeSetText(string.Format(apFormat, amount));
	}

	void LateUpdate() {
		if (onDisable == null || !onDisable.gameObject.activeSelf) return;
		onDisable.ResetTrigger();
		gameObject.SetActive(false);
	}
}
