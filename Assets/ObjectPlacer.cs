/*
 * PlaceObject spawns a ghost of the chosen prefab, and Update snaps it to the grid square under
 * the mouse. A left click off the GUI on a free square registers the ghost with GridManager and
 * ends placing. Cancel destroys a ghost that has not been placed.
 */
using UnityEngine;

// Building placement: prefabs[i] follows the grid square under the mouse until a click on a free square.
public class ObjectPlacer : MonoBehaviour {
	public string[] names = new string[0];
	public GameObject[] prefabs = new GameObject[0];

	int placing = -1;
	GameObject ghost;
	float yaw;

	public bool IsPlacing {
		get { return placing >= 0; }
	}

	public void PlaceObject(int index) {
		Cancel();
		placing = index;
		yaw = 0f;
		if (prefabs != null && index < prefabs.Length && prefabs[index] != null) {
			ghost = (GameObject)Instantiate(prefabs[index], transform.position, Quaternion.identity);
		}
	}

	public void Rotate() {
		// Turns in 90-degree steps and wraps 270 back to 0.
		yaw = (yaw + 90f) % 360f;
		if (ghost != null) ghost.transform.rotation = Quaternion.Euler(0, yaw, 0);
	}

	public void Cancel() {
		if (ghost != null) Destroy(ghost);
		ghost = null;
		placing = -1;
	}

	void Update() {
		if (!IsPlacing || ghost == null) return;
		Vector3 position;
		if (!TileSelector.MouseOnGridPosition(out position)) return;
		ghost.transform.position = position;
		if (Input.GetMouseButtonDown(0) && !GUIManager.Active && !GridManager.IsLocationOccupied(position)) {
			if (GridManager.Singleton != null) GridManager.Singleton.AddGameObjectToLocation(position, ghost);
			// Dropping the reference keeps the placed object alive when Cancel runs next.
			ghost = null;
			placing = -1;
		}
	}
}
