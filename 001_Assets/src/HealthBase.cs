using System.Collections.Generic;
using UnityEngine;

// Hit points. Damage runs the matching reactions; reaching zero triggers onDeath and removes the
// actor (ActionBase.Removed).
public class HealthBase : MonoBehaviour {
	public float maxHealth = 100f;
	public DamageReactions[] reactions = new DamageReactions[0];
	public OnTriggerInteraction onDeath;

	float currentHealth;
	HashSet<Globals.DamageType> takenTypes = new HashSet<Globals.DamageType>();

	public float CurrentHealth {
		get { return currentHealth; }
	}

	public bool IsDead {
		get { return currentHealth <= 0f; }
	}

	void OnEnable() {
		ResetHealth();
	}

	public void ResetHealth() {
		currentHealth = maxHealth;
		takenTypes.Clear();
	}

	public void Damage(float amount) {
		Damage(amount, Globals.DamageType.Normal);
	}

	public void Damage(float amount, Globals.DamageType type) {
		if (IsDead || amount <= 0f) return;
		bool isNew = takenTypes.Add(type);
		currentHealth = Mathf.Max(0f, currentHealth - amount);
		if (reactions != null) {
			foreach (DamageReactions r in reactions) {
				if (r != null && r.damageType == type && (isNew || !r.onlyOnNew)) r.reaction.Trigger();
			}
		}
		if (IsDead) {
			onDeath.Trigger();
			ActionBase action;
			if (Globals.GetActionOnObject(gameObject, out action)) action.Removed();
		}
	}
}
