/*
 * Shared enums, constants and static helpers. They provide a level clock reset by LevelStarted,
 * the angle between two rotations, ground height found by a downward raycast, a point's distance
 * from a ray, and a component lookup that the Get...OnObject wrappers build on. The level clock
 * reads real time, so Time.timeScale does not affect it.
 */
using UnityEngine;

public static class Globals {
	public enum DamageType { Normal, Fire, Ice }
	public enum TargetType { Ground, Air }
	public enum POIType { House }
	public enum POIStatus { NotStarted, EnRoute, Using, Complete }
	public enum BlockAreaType { }
	public enum Weapons { NONE, SniperRifle, Shotgun }

	public const float GridSpacing = 1f;
	public const float EPSILON = 0.01f;
	public static float apPerSecondLeft = 1f;
	public static int SelectAbleMask = ~0;

	static float levelStartTime;

	public static float unscaledTimeSinceLevelStart {
		get { return Time.realtimeSinceStartup - levelStartTime; }
	}

	// Called when a level's scene comes up (JEUILogic.Awake), so the level clock restarts.
	public static void LevelStarted() {
		levelStartTime = Time.realtimeSinceStartup;
	}

	public static float RotationDifference(Quaternion a, Quaternion b) {
		float dot = Mathf.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
		// Taking the absolute dot product treats q and -q alike, since they are the same rotation.
		// Min keeps Acos from receiving a value rounded above 1. Example: a dot of 0.7071 gives
		// acos of 45 degrees, doubled to 90.
		return (float)(System.Math.Acos(Mathf.Min(dot, 1f)) * 2.0 * 180.0 / System.Math.PI);
	}

	// The highest ground below the point (else the lowest above it; 0 without ground).
	public static float SampleHeight(Vector3 position) {
		// The ray starts 1000 above the point and reaches 3000, so ground is found from 1000 above
		// the point down to 2000 below it.
		Ray ray = new Ray(new Vector3(position.x, position.y + 1000f, position.z), new Vector3(0, -1, 0));
		float below = float.MinValue, above = float.MaxValue;
		foreach (RaycastHit hit in Physics.RaycastAll(ray, 3000f)) {
			if (hit.point.y <= position.y) below = Mathf.Max(below, hit.point.y);
			else above = Mathf.Min(above, hit.point.y);
		}
		return below > float.MinValue ? below : above < float.MaxValue ? above : 0f;
	}

	public static float DistanceToLine(Ray ray, Vector3 point) {
		// With a unit direction, the cross product's length equals the perpendicular distance to
		// the ray's infinite line, including points behind the origin.
		return Vector3.Cross(ray.direction.normalized, point - ray.origin).magnitude;
	}

	public static bool GetAttackOnObject(GameObject obj, out AttackBase attack) {
		attack = FindOnObject<AttackBase>(obj);
		return attack != null;
	}

	public static bool GetActionOnObject(GameObject obj, out ActionBase action) {
		action = FindOnObject<ActionBase>(obj);
		return action != null;
	}

	public static GameObject GetTopParent(GameObject obj) {
		return obj.GetTopParent();
	}

	// The component on the object (active or not), else in its children, else on its parents.
	public static T FindOnObject<T>(GameObject obj) where T : Component {
		if (obj == null) return null;
		T found = obj.GetComponent<T>();
		if (found == null) found = obj.GetComponentInChildren<T>();
		for (Transform t = obj.transform.parent; found == null && t != null; t = t.parent) {
			found = t.GetComponent<T>();
		}
		return found;
	}
}
