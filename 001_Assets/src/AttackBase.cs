using System;
using UnityEngine;

// Hits target's HealthBase for damage every timeBetweenAttacks while it is within attackRange.
public class AttackBase : MonoBehaviour {
	public GameObject target;
	public float attackRange = 1.5f;
	public float damage = 10f;
	public float timeBetweenAttacks = 1f;
	public Globals.DamageType damageType;

	float cooldown;

	[Serializable]
	public class AnimationClipTime {
		public AnimationClip clip;
		public float time = 1f;
	}

	public bool IsAttacking {
		get {
			if (target == null || !target.activeInHierarchy) return false;
			HealthBase health = Globals.FindOnObject<HealthBase>(target);
			return (health == null || health.CurrentHealth > 0) && (target.transform.position - transform.position).magnitude <= attackRange;
		}
	}

	void Update() {
		cooldown -= Time.deltaTime;
		if (cooldown > 0f || !IsAttacking) return;
		cooldown = timeBetweenAttacks;
		HealthBase health = Globals.FindOnObject<HealthBase>(target);
		if (health != null) health.Damage(damage, damageType);
	}
}
