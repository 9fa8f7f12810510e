using System.Collections.Generic;
using UnityEngine;

// A lane: its children are the waypoints; laneSiblings are parallel lanes sharing its spawns.
public class JETDPath : MonoBehaviour {
	public List<JETDPath> laneSiblings = new List<JETDPath>();

	public int Count {
		get { return transform.childCount; }
	}

	// The waypoint, clamped to the lane; the lane's own position when it has none.
	public Vector3 GetCurrent(int index) {
		if (Count == 0) return transform.position;
		return transform.GetChild(Mathf.Min(Mathf.Max(index, 0), Count - 1)).position;
	}
}
