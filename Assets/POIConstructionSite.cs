/*
 * Swings the door of a construction site through entering, being inside and exiting. Each override
 * turns the shared entrance a step toward a target door transform and returns true once it is
 * close enough. The entrance must be set through Entrance before any of them runs.
 */
using UnityEngine;

public class POIConstructionSite : ActionBase.POILocation {

	GameObject entrance;
	GameObject workLocation;
	public AnimationClip enterClip;

	public Transform closedDoor;
	public Transform enterDoor;
	public Transform exitDoor;
	public float openingSpeed = 1.0f;

	public POIConstructionSite(ActionBase owner, Vector3 position, Globals.POIType type) : base(owner, position, type) { }

	public GameObject Entrance {
		set { entrance = value; }
	}

	public override bool Enter(Animation animation) {

		// A door already near the exit pose counts as entered.
		if (Globals.RotationDifference(entrance.transform.rotation, exitDoor.rotation) < 15.0f)
			return true;
		if (animation != null)
			animation.CrossFade (enterClip.name, 0.1f);
		// The Lerp covers a fraction of the remaining gap each call, e.g. 2% with speed 1 at 0.02
		// s a frame. So it only nears the target, hence the threshold.
		entrance.transform.rotation = Quaternion.Lerp(entrance.transform.rotation, enterDoor.rotation, Time.deltaTime * openingSpeed);
		if (Globals.RotationDifference (entrance.transform.rotation, enterDoor.rotation) < 15.0f) {
			return true;
		}
		return false;

	}

	public override bool Inside(Animation animation) {

		// An occupied spot with the door still open to exit returns false and does not close it.
		if (GridManager.IsLocationOccupied (Position) && Globals.RotationDifference (entrance.transform.rotation, exitDoor.rotation) < 15.0f)
			return false;
		entrance.transform.rotation = Quaternion.Lerp(entrance.transform.rotation, closedDoor.rotation, Time.deltaTime * openingSpeed);
		// Closing needs a tighter 5 than the 15 used elsewhere.
		if (Globals.RotationDifference (entrance.transform.rotation, closedDoor.rotation) < 5.0f) {
			return true;
		}
		return false;
	}

	public override bool Exit(Animation animation) {
		entrance.transform.rotation = Quaternion.Lerp(entrance.transform.rotation, exitDoor.rotation, Time.deltaTime * openingSpeed);
		if (Globals.RotationDifference (entrance.transform.rotation, exitDoor.rotation) < 15.0f)
			return true;
		return false;
	}

}
