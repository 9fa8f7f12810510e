using UnityEngine;

// The level's UI root (HUD widgets spawn under uiSpawnLocation); its Awake starts the level clock.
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
