using System;
using System.Collections.Generic;
using UnityEngine;

// A selectable actor: its orders, grid slots for attackers and users, and its removal event.
public abstract class ActionBase : MonoBehaviour {
	public List<AttackLocation> attackLocations = new List<AttackLocation>();
	public List<POILocation> poiLocations = new List<POILocation>();
	public Globals.POIType[] interactsWithPOITypes = new Globals.POIType[0];

	public event Action<GameObject> OnDeathEventDestroy;
	bool removed;

	public abstract void GoToPosition(Vector3 position);

	public virtual void GoToAndUsePOI(POILocation location) {
		if (location != null) GoToPosition(location.Position);
	}

	// True deselects the actor; only buildings are asked.
	public virtual bool OnLeftClick() {
		return false;
	}

	// The free POI of one of the given types nearest to from.
	public bool FindClosestPOIOfType(Vector3 from, Globals.POIType[] types, out POILocation location) {
		location = null;
		float best = float.MaxValue;
		if (types == null) return false;
		foreach (POILocation poi in poiLocations) {
			if (poi == null || poi.InUse || Array.IndexOf(types, poi.Type) < 0) continue;
			float d = Vector3.Distance(from, poi.Position);
			if (d < best) {
				best = d;
				location = poi;
			}
		}
		return location != null;
	}

	protected virtual void OnEnable() {
		removed = false;
	}

	// Raises OnDeathEventDestroy once per life, when the actor dies or leaves play.
	public virtual void Removed() {
		if (removed) return;
		removed = true;
		if (OnDeathEventDestroy != null) OnDeathEventDestroy(gameObject);
	}

	public bool IsRemoved {
		get { return removed; }
	}

	public class BlockedLocation {
		public float Height;
	}

	public class AttackLocation {
		public enum RequireAttackType { Any, Melee, Ranged }

		public ActionBase Owner;
		public Vector3 Position;

		public AttackLocation(ActionBase owner, Vector3 position) {
			Owner = owner;
			Position = position;
		}
	}

	// A spot with one user at a time. Enter, Inside and Exit return true once their step is done.
	public class POILocation {
		public ActionBase Owner;
		public Vector3 Position;
		public Vector3 ReferencePosition;
		public Globals.POIType Type;
		public GameObject User;
		public bool UpdateNeeded;

		public POILocation(ActionBase owner, Vector3 position, Globals.POIType type) {
			Owner = owner;
			Position = position;
			ReferencePosition = position;
			Type = type;
		}

		public bool InUse {
			get { return User != null; }
		}

		public void NeedsUpdate() {
			UpdateNeeded = true;
		}

		public void ClearUpdate() {
			UpdateNeeded = false;
		}

		public virtual bool Enter(Animation animation) {
			return true;
		}

		public virtual bool Inside(Animation animation) {
			return true;
		}

		public virtual bool Exit(Animation animation) {
			return true;
		}
	}

	[Serializable]
	public class TriggerAction {
		public LocalEnums.JETDUnitActions action;
	}
}
