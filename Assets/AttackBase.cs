/*
 * Decides whether this object is attacking. The target must exist and be active, must have either
 * no HealthBase or health above zero, and must be within attackRange.
 */
using System;
using UnityEngine;

// Attacking while target is alive and within attackRange.
public class AttackBase : MonoBehaviour {
	public GameObject target;
	public float attackRange = 1.5f;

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
}
