/*
 * One grid cell used as a path node, holding its position, occupants, blocked flag and up to four
 * walls shared with neighbouring squares. Changing IsWall or the occupant list notifies listeners
 * through the OnBlocked and OnModified delegates. PlaceWall and RemoveWall keep wall links
 * symmetric between both squares. LinkPassable combines Destructable, HasSquareWall and those
 * links to decide whether a border can be crossed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridSquare : IPathNode {
	public enum GridChange {
		Added,
		Removed
	}

	public delegate void ModifiedOccupants(GridSquare g, GameObject changed, GridChange changeType);

	public delegate void ModifiedState(GridSquare g, bool blocked);

	public ModifiedOccupants OnModified;
	public ModifiedState OnBlocked;
	private int _x;
	private int _y;

	public Vector2 pos = new Vector2();
	public BetterList<GameObject> occupants = new BetterList<GameObject>();
	public List<ActionBase.BlockedLocation> blockedLocations = new List<ActionBase.BlockedLocation>();
	public List<ActionBase.AttackLocation> sharedAttackLocations = new List<ActionBase.AttackLocation>();
	public float light;
	public bool CanStay = true;
	/// <summary>
	/// Parallel to walls: slot i holds the neighbour that walls[i] separates from this square;
	/// slots are filled first-free, not by direction.
	/// </summary>
	public GridSquare[] wallOnSide = new GridSquare[4];
	public GameObject[] walls = new GameObject[4];
	private bool blocked;

	public int X {
		get { return _x; }
		// pos is rewritten from both coordinates so it always mirrors X and Y.
		set {
			_x = value;
			pos.x = _x;
			pos.y = _y;
		}
	}

	public int Y {
		get { return _y; }
		set {
			_y = value;
			pos.x = _x;
			pos.y = _y;
		}
	}

	public bool IsWall {
		get { return blocked; }
		set {
			// Fires only on an actual change and before the field updates, so handlers reading
			// IsWall still see the old value.
			if (blocked != value && OnBlocked != null) {
				OnBlocked(this, value);
			}

			blocked = value;
		}
	}

	public bool IsOccupied {
		get { return occupants.size > 0; }
	}

	public int Occupants {
		get { return occupants.size; }
	}

	public void AddOccupant(GameObject obj) {
		occupants.Add(obj);

		if (OnModified != null) {
			OnModified(this, obj, GridChange.Added);
		}
	}

	public void RemoveOccupant(GameObject obj) {
		// Removes only the last matching entry; OnModified fires with Removed even if obj was not
		// present.
		for (var i = occupants.size - 1; i >= 0; i--) {
			if (occupants[i] == obj) {
				occupants.RemoveAt(i);
				break;
			}
		}

		if (OnModified != null) {
			OnModified(this, obj, GridChange.Removed);
		}
	}

	public bool HasSquareWall { get; set; }
	public bool Destructable { get; set; }

	public float Height {
		// Highest blocked-location height, 0 when there are none; heights 1.5 and 3 give 3.
		get {
			var maxHeight = 0f;
			for (var i = 0; i < blockedLocations.Count; i++) {
				maxHeight = Mathf.Max(maxHeight, blockedLocations[i].Height);
			}
			return maxHeight;
		}
	}

	public void RemoveWall(GameObject wall, bool removeOnlyThis = false) {
		bool hasOtherWalls = false;
		for (var i = 0; i < 4; i++) {
			if (walls[i] == wall) {
				if (!removeOnlyThis) {
					// Passing true stops the neighbour from recursing back into this square.
					wallOnSide[i].RemoveWall(wall, true);
				}
				wallOnSide[i] = null;
				walls[i] = null;
			} else if (walls[i] != null) {
				hasOtherWalls = true;
			}
		}
		// HasSquareWall is cleared only when no other slot still holds a wall.
		if(!hasOtherWalls) {
			HasSquareWall = false;
		}
	}

	public ActionBase.AttackLocation GetWallAttackLocationFromBlockedPosition() {
		for (var i = 0; i < sharedAttackLocations.Count; i++) {
			GridSquare sq;
			// Returns the first shared attack location whose position resolves to this square, or
			// null.
			if (GridManager.GetSquare(sharedAttackLocations[i].Position, out sq) && sq == this) {
				return sharedAttackLocations[i];
			}
		}

		return null;
	}

	public ActionBase.AttackLocation GetWallAttackLocation(GridSquare linked) {
		for (var i = 0; i < 4; i++) {
			if (wallOnSide[i] == linked) {
				for (var attackLocIndex = 0; attackLocIndex < sharedAttackLocations.Count; attackLocIndex++) {
					// The attack location whose owner is the wall in the slot linked to that
					// neighbour is returned.
					if (walls[i] == sharedAttackLocations[attackLocIndex].Owner.gameObject) {
						return sharedAttackLocations[attackLocIndex];
					}
				}
			}
		}

		return null;
	}

	/**
	 ** returns false if there is no free wall slot left on this square or on the linked square
	 **/
	public bool PlaceWall(GridSquare linked, GameObject wall) {
		// Links are written only after a free slot is found on both squares, so a false result
		// leaves neither square changed.
		for (var i = 0; i < 4; i++) {
			if (wallOnSide[i] == null) {
				bool found = false;
				for (var j = 0; j < 4; j++) {
					if (linked.wallOnSide[j] == null) {
						linked.wallOnSide[j] = this;
						linked.walls[j] = wall;
						linked.HasSquareWall = true;
						found = true;
						break;
					}
				}
				if(!found) {
					return false;
				}
				wallOnSide[i] = linked;
				walls[i] = wall;
				HasSquareWall = true;
				return true;
			}
		}

		return false;
	}

	public bool HasWallTo(GridSquare linked) {
		for (var i = 0; i < 4; i++) {
			if (wallOnSide[i] == linked) {
				return true;
			}
		}

		return false;
	}

	public bool IsWalkable() {
		return !IsWall;
	}

	//return false if there is a wall or destructable object on the border. true if it is free to move
	public bool LinkPassable(GridSquare node) {
		// A destructable square blocks every link, whatever the neighbour.
		if (Destructable) {
			return false;
		}
		if(!HasSquareWall) {
			return true;
		}
		
		return !HasWallTo(node);
	}
}
