using UnityEngine;

// A building: a left click triggers onClicked (its menu) and deselects it.
public class BuildingActions : ActionBase {
	public OnTriggerInteraction onClicked;

	public override bool OnLeftClick() {
		onClicked.Trigger();
		return true;
	}

	// Buildings are never sent anywhere.
	public override void GoToPosition(Vector3 position) {
	}
}
