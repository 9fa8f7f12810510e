using UnityEngine;

// A building's orders: a left click triggers onClicked (its menu) and deselects when
// deselectOnClick; a position order sets the rally point.
public class BuildingActions : ActionBase {
	public OnTriggerInteraction onClicked;
	public bool deselectOnClick = true;
	public Vector3 rallyPoint;

	public override bool OnLeftClick() {
		onClicked.Trigger();
		return deselectOnClick;
	}

	public override void GoToPosition(Vector3 position) {
		rallyPoint = position;
	}
}
