using System;
using System.Collections.Generic;
using UnityEngine;

// A timed release per lane: spawnObjects[n] is released releaseTime[n] seconds after the group starts.
public class JETDSpawnGroup : MonoBehaviour {
	public List<PathNode> paths = new List<PathNode>();
	public float groupWalkSpeed;

	[Serializable]
	public class PathNode {
		public List<float> releaseTime = new List<float>();
		public List<GameObject> spawnObjects = new List<GameObject>();
	}

	public float CalculateReleaseDuration() {
		float duration = 0f;
		foreach (PathNode node in paths) {
			if (node == null) continue;
			foreach (float t in node.releaseTime) duration = Mathf.Max(duration, t);
		}
		return duration;
	}
}
