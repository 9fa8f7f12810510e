/*
 * Owns a width-by-height array of GridSquares and records which square each placed object
 * occupies, so a moved object leaves its old square. Static helpers convert between world and grid
 * coordinates relative to Singleton's position, and use the world origin when there is no manager.
 * Square lookups succeed only after Awake has built Singleton's array.
 */
using System.Collections.Generic;
using UnityEngine;

// The scene's grid of GridSquares, Globals.GridSpacing apart, square (0,0) at the manager's position.
public class GridManager : MonoBehaviour {
	public int width = 64;
	public int height = 64;

	public static GridManager Singleton;
	static TileSelector tileSelector;

	GridSquare[,] squares;
	Dictionary<GameObject, GridSquare> occupantSquares = new Dictionary<GameObject, GridSquare>();

	public static TileSelector TileSelector {
		get {
			// Lazy creation keeps the selector usable before Awake runs. Awake then replaces it
			// with a fresh one.
			if (tileSelector == null) tileSelector = new TileSelector();
			return tileSelector;
		}
	}

	void Awake() {
		Singleton = this;
		tileSelector = new TileSelector();
		squares = new GridSquare[width, height];
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				GridSquare sq = new GridSquare();
				sq.X = x;
				sq.Y = y;
				squares[x, y] = sq;
			}
		}
	}

	void OnDestroy() {
		if (Singleton == this) Singleton = null;
	}

	public void AddGameObjectToLocation(Vector3 position, GameObject obj) {
		GridSquare target;
		if (!GetSquare(position, out target)) return;
		GridSquare old;
		if (occupantSquares.TryGetValue(obj, out old)) {
			// If the object is already on this square nothing changes, so no duplicate occupant
			// entry is added.
			if (old == target) return;
			old.RemoveOccupant(obj);
		}
		occupantSquares[obj] = target;
		target.AddOccupant(obj);
	}

	public static bool IsLocationOccupied(Vector3 position) {
		GridSquare sq;
		return GetSquare(position, out sq) && sq.IsOccupied;
	}

	public static bool AreLocationsOnSameGridSquare(Vector3 a, Vector3 b) {
		return GetGridPositionFromPosition(ref a) == GetGridPositionFromPosition(ref b);
	}

	static Vector3 Origin {
		get { return Singleton != null ? Singleton.transform.position : Vector3.zero; }
	}

	public static Vector3 GridPositionToWorldPosition(ref Vector2 gridPosition) {
		Vector3 o = Origin;
		return new Vector3(o.x + gridPosition.x * Globals.GridSpacing, o.y, o.z + gridPosition.y * Globals.GridSpacing);
	}

	public static Vector2 GetGridPositionFromPosition(ref Vector3 position) {
		Vector3 o = Origin;
		// Adding 0.5 before Floor rounds to the nearest square, because square centres sit on
		// whole multiples of GridSpacing. With origin x at 0, x 2.4 gives 2 and x 2.6 gives 3.
		return new Vector2((float)System.Math.Floor((position.x - o.x) / Globals.GridSpacing + 0.5f),
			(float)System.Math.Floor((position.z - o.z) / Globals.GridSpacing + 0.5f));
	}

	public static bool TryGetSquare(Vector2 gridPosition, out GridSquare square) {
		square = null;
		if (Singleton == null || Singleton.squares == null) return false;
		// The values come from Floor and are whole, so the casts are exact. Positions before the
		// origin become negative and fail the bounds test.
		int x = (int)gridPosition.x, y = (int)gridPosition.y;
		if (x < 0 || y < 0 || x >= Singleton.squares.GetLength(0) || y >= Singleton.squares.GetLength(1)) return false;
		square = Singleton.squares[x, y];
		return true;
	}

	public static bool GetSquare(Vector3 position, out GridSquare square) {
		return TryGetSquare(GetGridPositionFromPosition(ref position), out square);
	}

	// Where the mouse ray meets the grid's ground plane.
	public static bool MouseOnTerrainPosition(out Vector3 position) {
		position = Vector3.zero;
		Camera cam = Camera.main;
		if (cam == null) return false;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		float h = Origin.y;
		if (Mathf.Abs(ray.direction.y) < 1e-6f) return false;
		// Solves origin.y + t * direction.y = h. A near-horizontal ray has no usable crossing, and
		// a negative t means the plane lies behind the camera.
		float t = (h - ray.origin.y) / ray.direction.y;
		if (t < 0f) return false;
		position = ray.origin + ray.direction * t;
		return true;
	}
}
