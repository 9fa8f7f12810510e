/*
 * Each frame the POI controller runs first. The unit moves on its own only when UpdatePOI returns
 * false or the status is EnRoute. A move is at most one queued point, so every trip is a straight
 * line taken in steps of speed times deltaTime, with the grid told the new position after each
 * step. With nothing queued, Patrol either queues the current SearchPath node or advances cPos
 * once the unit is close enough. The controller is built in Awake, so it exists before any Update
 * uses it.
 */
using System.Collections.Generic;
using UnityEngine;

// Walks straight to its waypoints, runs POIController and, when it steers itself, patrols its SearchPath.
public class WalkBase : ActionBase {
	public float speed = 2f;
	public string walkAnimation = "walk";
	public SearchPath searchPath;

	List<Vector3> path = new List<Vector3>();
	POIController poi;

	public bool IsWalking {
		get { return path.Count > 0; }
	}

	protected virtual bool SteersItself {
		get { return true; }
	}

	void Awake() {
		poi = new POIController(this);
	}

	public void SetPath(Vector3 from, Vector3 to, ActionBase target) {
		path.Clear();
		// A destination within Globals.EPSILON of the start leaves the path empty, so IsWalking is
		// false and the unit counts as already there.
		if ((to - from).magnitude >= Globals.EPSILON) path.Add(to);
	}

	public override void GoToPosition(Vector3 position) {
		poi.SetPOITarget(null);
		SetPath(transform.position, position, null);
	}

	public override void GoToAndUsePOI(POILocation location) {
		if (location == null) return;
		SetPath(transform.position, location.Position, location.Owner);
		poi.SetPOITarget(location);
	}

	// One step of t toward target, facing it; false once there.
	public static bool MoveTo(Transform t, float speed, Vector3 target) {
		Vector3 flat = new Vector3(target.x - t.position.x, 0, target.z - t.position.z);
		// Only the horizontal offset sets the facing, so height differences never tilt the unit,
		// and a target straight above or below keeps the old rotation.
		if (flat.magnitude > Globals.EPSILON) t.rotation = Quaternion.LookRotation(flat);
		return WalkInsidePOI(t, speed, target) >= Globals.EPSILON;
	}

	// Moves t toward target and returns the distance still left.
	public static float WalkInsidePOI(Transform t, float speed, Vector3 target) {
		Vector3 delta = target - t.position;
		float dist = delta.magnitude;
		float step = speed * Time.deltaTime;
		// Example: speed 2 at deltaTime 0.02 gives a step of 0.04; at distance 0.03 the unit lands
		// exactly on the target and 0 is returned, so it never overshoots.
		if (dist <= step) {
			t.position = target;
			return 0f;
		}
		t.position += delta * (step / dist);
		return dist - step;
	}

	void Update() {
		bool busy = poi.UpdatePOI(speed, walkAnimation) && poi.POIStatus != Globals.POIStatus.EnRoute;
		if (busy) return;
		if (IsWalking) {
			if (!MoveTo(transform, speed, path[0])) path.RemoveAt(0);
			if (GridManager.Singleton != null) GridManager.Singleton.AddGameObjectToLocation(transform.position, gameObject);
		} else if (SteersItself) {
			Patrol();
		}
	}

	void Patrol() {
		if (searchPath == null || searchPath.path == null || searchPath.path.pathPositions.Count == 0) return;
		FollowSearchPath p = searchPath.path;
		if (p.cPos >= p.pathPositions.Count) {
			p.PathCompleted();
			// Checked again after PathCompleted, because indexing pathPositions at cPos past the
			// end would throw.
			if (p.cPos >= p.pathPositions.Count) return;
		}
		SearchPathNode node = p.pathPositions[p.cPos];
		Vector3 target = node.GetBestFreeLocation();
		if ((target - transform.position).magnitude > p.acceptanceDistance) {
			SetPath(transform.position, target, null);
			return;
		}
		p.cPos++;
	}
}
