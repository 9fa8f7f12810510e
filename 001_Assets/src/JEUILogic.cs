using UnityEngine;

// The level's UI root: spawned HUD widgets go under uiSpawnLocation. Its arrival marks the
// level's start (Globals.unscaledTimeSinceLevelStart).
public class JEUILogic : MonoBehaviour {
	public static JEUILogic logic;
	public GameObject uiSpawnLocation;

	void Awake() {
		logic = this;
		if (uiSpawnLocation == null) uiSpawnLocation = gameObject;
		Globals.LevelStarted();
	}

	void OnDestroy() {
		if (logic == this) logic = null;
	}
}
