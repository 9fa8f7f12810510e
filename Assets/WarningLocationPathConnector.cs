using System;
using UnityEngine;

// A warning marker and the lanes it announces.
[Serializable]
public class WarningLocationPathConnector {
	public GameObject warningLocation;
	public JETDPath[] paths = new JETDPath[0];

	// True when any of the given lanes is one of this marker's.
	public bool ContainsPaths(JETDPath[] others) {
		if (others == null || paths == null) return false;
		foreach (JETDPath p in others) {
			if (p != null && Array.IndexOf(paths, p) >= 0) return true;
		}
		return false;
	}
}
