using UnityEngine;

// A placed tower with its wheel buttons. A click toggles its selection; SelectionEvent reports
// every change.
public class JETDBuilding : MonoBehaviour {
	public delegate void Selection(bool selected);

	public event Selection SelectionEvent;
	public JEBuilderWheelButton[] buttons = new JEBuilderWheelButton[0];

	bool selected;

	void Awake() {
		foreach (JEBuilderWheelButton b in buttons) {
			if (b != null) b.ForceMainButtonType(out b.buttonType);
		}
	}

	public bool Selected {
		get { return selected; }
	}

	public void Select(bool value) {
		if (selected == value) return;
		selected = value;
		if (!value) {
			foreach (JEBuilderWheelButton b in buttons) {
				if (b != null) b.hasFocus = false;
			}
		}
		if (SelectionEvent != null) SelectionEvent(value);
	}

	void OnClick() {
		Select(!selected);
	}
}
