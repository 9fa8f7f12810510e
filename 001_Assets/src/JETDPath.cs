using System.Collections.Generic;
using UnityEngine;

// A lane: waypoints (points, or the children when none are set) from the spawn point on.
// laneSiblings are parallel lanes that share its spawns.
public class JETDPath : MonoBehaviour {
	public Transform[] points = new Transform[0];
	public List<JETDPath> laneSiblings = new List<JETDPath>();

	public int Count {
		get { return points != null && points.Length > 0 ? points.Length : transform.childCount; }
	}

	// Waypoint index, clamped to the lane; the lane's own position when it has none.
	public Vector3 GetCurrent(int index) {
		int count = Count;
		if (count == 0) return transform.position;
		if (index < 0) index = 0;
		if (index >= count) index = count - 1;
		return points != null && points.Length > 0 ? points[index].position : transform.GetChild(index).position;
	}
}
