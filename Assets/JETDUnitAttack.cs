/*
 * Target selection and damage for one unit, driven each frame by JETDUnit through UpdateAttack. A
 * lost, inactive or removed target is replaced by the nearest enemy within sightRange that passes
 * LimitingTargets. A target that moves beyond sightRange triggers OnTargetOutOfRange, which by
 * default drops it. While the target is within attackRange, hits land every reloadTime seconds.
 */
using System;
using UnityEngine;
using Assets.Scripts.System.Common.JERecyclePool;

// A unit's attack, run by JETDUnit: hits the nearest other-team unit within range.
public class JETDUnitAttack : JEResetableMonoObject {
	public JETDUnit unit;
	public float attackRange = 2f;
	public float sightRange = 6f;
	public float damage = 10f;
	public float reloadTime = 1f;

	[NonSerialized] public Transform myTarget;
	public Action<Vector3, JETDUnit> OnTargetOutOfRange;
	public Action<JETDUnit> OnTargetKilled;
	public Func<JETDUnit, bool> LimitingTargets;

	JETDUnit targetUnit;
	float cooldown;

	void Awake() {
		Initialize();
	}

	public override void ResetMemory() {
		ResetTarget();
		// Clears the target and the cooldown, so the next fight opens with an immediate hit.
		cooldown = 0f;
	}

	public void Initialize() {
		OnTargetOutOfRange = TargetOutOfRange;
	}

	public void CopyTarget(JETDUnitAttack other) {
		if (other == null) return;
		myTarget = other.myTarget;
		targetUnit = other.targetUnit;
	}

	public void TargetOutOfRange(Vector3 position, JETDUnit target) {
		ResetTarget();
	}

	// True while a target is within attackRange.
	public bool UpdateAttack() {
		if (unit == null) return false;
		if (targetUnit == null || !targetUnit.gameObject.activeInHierarchy || targetUnit.IsRemoved) {
			ResetTarget();
			FindTarget();
		}
		if (targetUnit == null) return false;
		float distance = JEExtensions.DistanceXZ(myTarget.position, unit.transform.position);
		if (distance > sightRange) {
			if (OnTargetOutOfRange != null) OnTargetOutOfRange(myTarget.position, targetUnit);
			return false;
		}
		if (distance > attackRange) return false;
		cooldown -= Time.deltaTime;
		// Cooldown runs down only while in range. The first hit lands at once, then one every
		// reloadTime: with a reload of 1, hits land at 0, 1 and 2 seconds.
		if (cooldown > 0f) return true;
		cooldown = reloadTime;
		HealthBase health = Globals.FindOnObject<HealthBase>(targetUnit.gameObject);
		if (health != null) {
			health.Damage(damage);
			if (health.IsDead) {
				JETDUnit killed = targetUnit;
				ResetTarget();
				if (OnTargetKilled != null) OnTargetKilled(killed);
			}
		}
		return true;
	}

	void ResetTarget() {
		myTarget = null;
		targetUnit = null;
	}

	void FindTarget() {
		float best = sightRange;
		foreach (JETDUnit other in JETDUnit.active) {
			if (other == null || other.team == unit.team || other.IsRemoved) continue;
			if (LimitingTargets != null && !LimitingTargets(other)) continue;
			float d = JEExtensions.DistanceXZ(other.transform.position, unit.transform.position);
			// Starting from sightRange limits the search to that radius. Using <= means a later
			// unit at equal distance wins the tie.
			if (d <= best) {
				best = d;
				targetUnit = other;
				myTarget = other.transform;
			}
		}
	}
}
