/*
 * Stores each added position snapped to its square centre and skips duplicates.
 * MouseOnGridPosition snaps the mouse's ground point to a square centre in the same way, and fails
 * when the point is off the grid.
 */
using System.Collections.Generic;
using UnityEngine;

// The highlighted grid tiles: square centres, shown only while tilesActive.
public class TileSelector {
	public bool tilesActive;
	public List<Vector3> selectedTiles = new List<Vector3>();

	public void ClearSelected() {
		selectedTiles.Clear();
	}

	public void AddSelectedTile(Vector3 position) {
		Vector2 grid = GridManager.GetGridPositionFromPosition(ref position);
		Vector3 centre = GridManager.GridPositionToWorldPosition(ref grid);
		if (!selectedTiles.Contains(centre)) selectedTiles.Add(centre);
	}

	public static bool MouseOnGridPosition(out Vector3 position) {
		GridSquare sq;
		if (!GridManager.MouseOnTerrainPosition(out position) || !GridManager.GetSquare(position, out sq)) return false;
		Vector2 grid = sq.pos;
		position = GridManager.GridPositionToWorldPosition(ref grid);
		return true;
	}
}
