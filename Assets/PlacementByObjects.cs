using UnityEngine;

/// <summary>
/// Holds marker objects whose world positions give placement points that move with their parent,
/// such as a ship.
/// </summary>
public class PlacementByObjects : MonoBehaviour {

	public Globals.BlockAreaType areaType;
	public ActionBase.AttackLocation.RequireAttackType attackType;
	public bool singleLocations = false;
	public bool insideOnly = true;
	public enum PlacementForm { SinglePoints, Line, Square};
	public float[] height;                                        //An offset for a position in the world.. useful for ships when theres an object above the ship
	public bool line = false;
	public GameObject[] positions = new GameObject[4];	//MUST always be 4, should be in a square EXCEPT for when it is a line, it can then be 2

	void Start() {
		// Single-location and line setups skip the count check; any other setup must give 1, 2 or
		// 4 markers.
		if (!singleLocations && !line && positions.Length != 1 && positions.Length != 4 && positions.Length != 2)
			throw new UnityException("You must have either 4 corners, 2 points for a line or one point in the placement by object(s) script!");
	}

	/// <summary>
	/// Gets the positions required for locations of bot points that should always be relative to the ship object
	/// </summary>
	public Vector3[] GetPositions() {
		// Reads the markers every call, so the points follow the objects as they move; a null
		// entry would throw here.
		Vector3[] output = new Vector3[positions.Length];
		for (int i = 0; i < output.Length; ++i)
			output[i] = positions[i].transform.position;
		return output;
	}
}
