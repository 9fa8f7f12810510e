using UnityEngine;

// A builder wheel slot: ForceMainButtonType may force its type; a click or OnSelect focuses it.
public class JEBuilderWheelButton : MonoBehaviour {
	public enum ButtonTypes { None, Sell, Upgrade }

	public ButtonTypes buttonType;
	public bool hasFocus;

	public virtual bool ForceMainButtonType(out JEBuilderWheelButton.ButtonTypes bType) {
		bType = buttonType;
		return false;
	}

	public virtual int ButtonSubType() {
		return 0;
	}

	void OnClick() {
		hasFocus = true;
	}

	void OnSelect(bool selected) {
		hasFocus = selected;
	}
}
