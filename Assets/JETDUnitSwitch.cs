using UnityEngine;

/// <summary>
/// basic weapon switch component. It hardcodes the delay but can transition the animation.
/// It has no ties to the attack system of the unit
/// </summary>
public class JETDUnitSwitch : MonoBehaviour {
	/// <summary>
	/// The unit that will perform this action
	/// </summary>
	public JETDUnit unit;					
	/// <summary>
	/// Walking animation
	/// </summary>
	public AnimationClip forceWalkAnimation;		
	/// <summary>
	/// Normal animation
	/// </summary>
	public JETDUnit.AnimationClipTime idleClip;		
	/// <summary>
	/// The speed.
	/// </summary>
	public float speed = 3f;
	
	private void OnInit(JETDUnit unit) {
		unit.onInitialized -= OnInit;
		OnEnable();
	}
	private void OnEnable() {
        // If the unit hasn't been enabled yet, this setup runs again once it initialises. OnInit
        // unsubscribes itself, so that second run happens only once.
        if (!unit.hasBeenEnabled) unit.onInitialized += OnInit;
		if (speed > 0f)
		unit.walkSpeed = speed;

		AnimationState state = null;
		if (forceWalkAnimation != null) { // change any animations
			state = unit.GetComponent<Animation>()[forceWalkAnimation.name];
			if (state != null) {
				unit.TransitionManager.ChangeTransitionClip(Assets.Scripts.Base.AnimationTransition.Transitions.Walking, state);
			}
		}
		if (idleClip != null && idleClip.clip != null) {
			unit.AddAnimationClipTime(idleClip, true);
		}
		// The component disables itself after one pass, so its settings are applied once for each
		// enable.
		enabled = false;
	}
}
