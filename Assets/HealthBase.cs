/*
 * Holds current health, refilled to maxHealth each time the component is enabled. Damage clamps at
 * zero and ignores dead targets and non-positive amounts, so Removed is triggered at most once per
 * life.
 */
using UnityEngine;

// Hit points; reaching zero removes the actor (ActionBase.Removed).
public class HealthBase : MonoBehaviour {
	public float maxHealth = 100f;

	float currentHealth;

	public float CurrentHealth {
		get { return currentHealth; }
	}

	public bool IsDead {
		get { return currentHealth <= 0f; }
	}

	void OnEnable() {
		currentHealth = maxHealth;
	}

	public void Damage(float amount) {
		if (IsDead || amount <= 0f) return;
		currentHealth = Mathf.Max(0f, currentHealth - amount);
		ActionBase action;
		if (IsDead && Globals.GetActionOnObject(gameObject, out action)) action.Removed();
	}
}
