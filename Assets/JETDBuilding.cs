using UnityEngine;

// A placed tower with its wheel buttons; a click toggles its selection, reported by SelectionEvent.
public class JETDBuilding : MonoBehaviour {
	public event System.Action<bool> SelectionEvent;
	public JEBuilderWheelButton[] buttons = new JEBuilderWheelButton[0];

	bool selected;

	void Awake() {
		foreach (JEBuilderWheelButton b in buttons) {
			if (b != null) b.ForceMainButtonType(out b.buttonType);
		}
	}

	void OnClick() {
		selected = !selected;
		if (!selected) {
			foreach (JEBuilderWheelButton b in buttons) {
				if (b != null) b.hasFocus = false;
			}
		}
		if (SelectionEvent != null) SelectionEvent(selected);
	}
}
