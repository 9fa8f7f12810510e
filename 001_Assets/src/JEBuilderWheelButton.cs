using UnityEngine;

// A slot on the builder's radial wheel. The wheel picks its type unless ForceMainButtonType says
// otherwise. NGUI's OnSelect (or a click) gives it focus.
public class JEBuilderWheelButton : MonoBehaviour {
	public enum ButtonTypes { None, Sell, Upgrade, Skill }

	public ButtonTypes buttonType;
	public bool hasFocus;

	public virtual bool ForceMainButtonType(out JEBuilderWheelButton.ButtonTypes bType) {
		bType = buttonType;
		return false;
	}

	public virtual int ButtonSubType() {
		return 0;
	}

	protected virtual void OnClick() {
		hasFocus = true;
	}

	void OnSelect(bool selected) {
		hasFocus = selected;
	}
}
