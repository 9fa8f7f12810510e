using UnityEngine;
using Assets.Scripts.GUI.NGUI;

// The warning shown at a lane entrance before a wave: the coming units, a countdown slider and a
// dialog that calls the wave early; ExtraAP shows the bonus paid for it.
public class JETDWarningDisplay : MonoBehaviour {
	public UIFollowTarget followTarget;
	public JETextDisplay apReceived;
	public JEConfirmDialog confDialog;
	public UILabel waveInfoText;
	public UISlider timeSlider;
	public OnTriggerInteraction onDisable;
	public UILabel apLabel;
	public string apFormat = "+{0} AP";
	public int lastExtraAP;

	public void ExtraAP(int amount) {
		lastExtraAP = amount;
		apLabel.SafeSetText(string.Format(apFormat, amount));
	}
}
