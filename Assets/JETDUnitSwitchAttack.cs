using UnityEngine;

/// <summary>
/// cute switch unit attack unit used to switch the monster attack type. Can take animations or disable after switching
/// </summary>
public class JETDUnitSwitchAttack : MonoBehaviour {
	/// <summary>
	/// The unit that will switch
	/// </summary>
	public JETDUnit 		unit;			
	/// <summary>
	/// The attack prefab that will be put into the slot
	/// </summary>
	public JETDUnitAttack	newAttack;		
	/// <summary>
	/// The interaction that will fire when switching
	/// </summary>
	public OnTriggerInteraction	onStartSwitch;		
	/// <summary>
	/// The force switch animation.
	/// </summary>
	public AnimationClip 		forceSwitchAnimation;
	/// <summary>
	/// Forces the idle on the unit.
	/// </summary>
	public AnimationClip 		forceIdleAnimation;	
	/// <summary>
	/// Forces the walk on the unit.
	/// </summary>
	public AnimationClip 		forceWalkAnimation;	
	/// <summary>
	/// Duration to play animation. How long the unit has to wait before attack
	/// </summary>
	public float switchDuration = 1f;			
	/// <summary>
	/// Copies the target for better AI - Will assist however may delay switch.
	/// </summary>
	public bool copyTargetFromPrevious = true;
	
	private float switchTimeLeft;

	/// <summary>
	/// Use unity disbale enables to swap between an object, this will end a unit attack(action) and swap to another one
	/// and run animations.
	/// </summary>
	private void OnEnable() {
		// for new add; we need to wait for the initilization of the unit before doing any character stuff
		if (!unit.hasBeenEnabled || !unit.hasBeenActivated) {
			// Stays inactive until the unit reports it is initialised. Initalized then
			// unsubscribes and reactivates the object, which runs OnEnable again.
			unit.onInitialized += Initalized;
			gameObject.SetActive(false);
			return;
		}
		// we won't attack untill this one is done
		if (unit.activeSwitch != null) {
			// Another switch is running, so this one is queued. It stays active only if it is
			// itself the active switch.
			unit.switchQueue.Add(this);
			if (unit.activeSwitch != this) {
				gameObject.SetActive (false);
			}
			return;
		}

		JETDUnitAttack old = unit.attackSystem;
		// Switching to the attack already in the slot does nothing except deactivate this object.
		if (old == newAttack) {
			gameObject.SetActive(false);
			return;
		}
		
		onStartSwitch.Trigger();

		// A null newAttack is allowed and leaves the unit's attack slot empty.
		if (newAttack != null) {
			newAttack.unit = unit;
			newAttack.ResetMemory();
			newAttack.Initialize ();
		}
		unit.attackSystem = newAttack;
		if (old != null && newAttack != null) {
			// The target and handlers carry over only when both the old and the new attack exist.
			newAttack.CopyTarget( old);
			// copy code over if default required
			if (old.OnTargetOutOfRange != new System.Action<Vector3, JETDUnit>(old.TargetOutOfRange)) {
				newAttack.OnTargetOutOfRange = old.OnTargetOutOfRange;
			}
			if (old.OnTargetKilled != null) {
				newAttack.OnTargetKilled = old.OnTargetKilled;
			}
			if (old.LimitingTargets != null) {
				newAttack.LimitingTargets = old.LimitingTargets;
			}
		}

		if (forceSwitchAnimation != null) {
			unit.TransitionManager.AddTransition(new Assets.Scripts.Base.AnimationTransition(Assets.Scripts.Base.AnimationTransition.Transitions.WeaponSwitch, unit.GetComponent<Animation>()[forceSwitchAnimation.name], switchDuration, 0.1f), true);
			unit.TransitionManager.TransitionToState(Assets.Scripts.Base.AnimationTransition.Transitions.WeaponSwitch);
		}
		AnimationState state = null;
		if (forceWalkAnimation != null) { // change any animations
			state = unit.GetComponent<Animation>()[forceWalkAnimation.name];
			if (state != null) {
				unit.TransitionManager.ChangeTransitionClip(Assets.Scripts.Base.AnimationTransition.Transitions.Walking, state);
			}
		}
		if (forceIdleAnimation != null) { // change any animations
			state = unit.GetComponent<Animation>()[forceIdleAnimation.name];
			if (state != null) {
				unit.TransitionManager.ChangeTransitionClip(Assets.Scripts.Base.AnimationTransition.Transitions.Idle, state);
			}
		}
		Debug.Log ("Switch Started " + gameObject.name);
		// RunSwitch counts this down. While activeSwitch points here, other switches are queued
		// and distance actions don't fire.
		switchTimeLeft = switchDuration;
		unit.activeSwitch = this;
	}
	/// <summary>
	/// re-enable for new unitd that have been added
	/// </summary>
	public void Initalized (JETDUnit unit) {
		unit.onInitialized -= Initalized;
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Applies the switch with no animation or timer. The finally block still fires the trigger,
	/// clears activeSwitch and deactivates, even if a step throws.
	/// </summary>
	public void SwitchInstant() {
		try {
			if (newAttack != null) {
				newAttack.unit = unit;
				newAttack.Initialize ();
			}
			unit.attackSystem = newAttack;

			AnimationState state = null;
			if (forceWalkAnimation != null) { // change any animations
				state = unit.GetComponent<Animation>()[forceWalkAnimation.name];
				if (state != null) {
					unit.TransitionManager.ChangeTransitionClip(Assets.Scripts.Base.AnimationTransition.Transitions.Walking, state);
				}
			}
			if (forceIdleAnimation != null) { // change any animations
				state = unit.GetComponent<Animation>()[forceIdleAnimation.name];
				if (state != null) {
					unit.TransitionManager.ChangeTransitionClip(Assets.Scripts.Base.AnimationTransition.Transitions.Idle, state);
				}
			}
		} finally {
			onStartSwitch.TriggerInstant();
			unit.activeSwitch = null;
			gameObject.SetActive(false);
		}
	}
	public void RunSwitch() {
		// The check comes before the decrement, so with switchDuration 1 at 60 fps the switch ends
		// about 61 calls later. A duration of 0 ends on the first call.
		if (switchTimeLeft <= 0f) {
			unit.activeSwitch = null;
			gameObject.SetActive(false);
		}
		switchTimeLeft -= Time.deltaTime;
	}
}
