/*
 * Publishes the most recently awakened instance as Current. It finds a HealthBase on the object,
 * or adds one if there is none.
 */
using UnityEngine;

// The player's health, reachable as SniperHealth.Current.
public class SniperHealth : MonoBehaviour {
	public static SniperHealth Current;
	public HealthBase healthBase;

	void Awake() {
		Current = this;
		if (healthBase == null) healthBase = GetComponent<HealthBase>();
		if (healthBase == null) healthBase = gameObject.AddComponent<HealthBase>();
	}

	void OnDestroy() {
		if (Current == this) Current = null;
	}
}
