using System;
using System.Collections.Generic;
using UnityEngine;

// universal method for triggering a callback based on how far a unit is from the target
// attach to an enemy
// we cache last trigger so we only call onStart etc once
public class JETDUnitTargetDistanceAction : MonoBehaviour {
	// implementation of a distance action -- > vs < + target
	public enum LogicalOp {
		EqualOrLess,
		EqualOrMore,
		Always
	}
	[Serializable]
	public class TargetRange{
		public LogicalOp 		op;
		public float 			distance;
		public JETDUnitAttack 	distanceReader;
		public OnTriggerInteraction action;
	}
	public JETDUnit user;							// this unit
	public bool resetOnEnable;
	public OnTriggerInteraction noTarget;
	/// <summary>
	/// How long the enemy will take to notice they have no target - this stops the flickering of AI
	/// </summary>
	public float delayOnNoTarget = 3.5f;
	/// <summary>
	/// What will actually happen based on the distance, flip for a 0 - distance base though it will be done inverted
	/// but predict at 0.
	/// </summary>
	[UnityEngine.Header("Place always action first(as this will always happen)")]
	public List<TargetRange> limits = new List<TargetRange>();

	/// <summary>
	/// Not serialized, so each instance reverses limits once after it loads.
	/// </summary>
	[NonSerialized]
	private bool reversed = false;									// hack need to reverse the order places
	private TargetRange lastAction;
	private float noTargetTimer;
	private bool noTargetActive;

	void OnEnable() {
		// for those who can't read it right, -13 > -12 == false
		if (!reversed) {
			reversed = true;
			// Reversing moves the entry listed first, the Always one, to the end. It then matches
			// only when no distance entry does.
			limits.Reverse();
		}
        if (resetOnEnable) {
			lastAction = null;
			noTargetActive = false;
		}
	}

	void Update() {
		// Counts time since a target was last seen. Any frame with a target resets it to zero.
		noTargetTimer += Time.deltaTime;
		if (! ReferenceEquals(user.attackSystem, null ) && !ReferenceEquals(user.attackSystem.myTarget, null )) {
			noTargetTimer = 0f;
			float distance = JEExtensions.DistanceXZ(user.attackSystem.myTarget.position, user.transform.position);
			foreach (TargetRange action in limits) {
				if (!ReferenceEquals( action.distanceReader, null)) {
					// When a distanceReader is set, it overwrites distance with that attack's
					// attackRange every frame.
					action.distance = action.distanceReader.attackRange;
				}
				// The first matching entry wins, and break skips the rest.
				if ( action.op == LogicalOp.Always || (action.op == LogicalOp.EqualOrLess && distance <= action.distance ) || (action.op == LogicalOp.EqualOrMore && distance >= action.distance ) ) {
					// During a weapon switch the entry still matches, but nothing fires and
					// lastAction stays unchanged.
					if (JEExtensions.IsEmpty(user.activeSwitch)) {
						noTargetActive = false;
                        // Matching the same entry as last time does not fire it again.
                        if (!ReferenceEquals(lastAction, action)) {
							action.action.Trigger();
						}
						lastAction = action;
					}
					break;
				}
			}
		} else if (!noTargetActive) {
			// noTarget fires only after delayOnNoTarget seconds with no target. It fires again
			// only after a range action has cleared noTargetActive.
			if (noTargetTimer < delayOnNoTarget ) {
				return;
			}
			lastAction = null;
			noTarget.Trigger();
			noTargetActive = true;
		}
	}
}
