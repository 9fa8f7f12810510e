/*
 * Drives a Unity legacy Animation component from public fields that other code or the inspector
 * set. A speed value picks an idle, forward or backward WalkRunCombo and cross-weights the
 * outgoing and incoming pair. Flags such as dead, damage, attack and aiming play
 * JETDUnitAnimationAction clips on their own layers, and lean, look and strafe values pose
 * AdditiveCombo clips. Start must run first, because it registers each clip with the Animation and
 * assigns its layer. Update then reads the fields every frame, and LateUpdate turns the head after
 * the animation is applied. The combos keep smoothed weights between frames, so their
 * StartPlayingFactor methods expect one call per frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Base;

public class JETDUnitAnimation : MonoBehaviour {

	public enum ActionType
	{
		Idle = 0,
		Walk = 1,
		Backward = 2
	}

	/// <summary>
	/// Blends a walk clip and a run clip on one layer by a smoothed 0–1 weight derived from speed.
	/// If run is missing, Setup reuses walk, so both internal states can be the same
	/// AnimationState.
	/// </summary>
	[System.Serializable]
	public class WalkRunCombo
	{
		public AnimationClip walk;
		public AnimationClip run;

		public float animationDistanceWalk = 1;
		public float walkDuration = 1;
		
		public float animationDistanceRun = 1;
		public float runDuration = 1;
		
		public float weightCenter = 0.5f;

		public float fadeIn = 1.0f;
		
		private AnimationState internalWalk;
		private AnimationTransition internalWalkTransition;
		private AnimationState internalRun;
		private AnimationTransition internalRunTransition;
		private Animation animation;
		private bool started;

		public bool Usable
		{
			get {
				if (walk != null && run != null)
					return true;

				return false;
			}
		}
		
		/// <summary>
		/// This must run before the other methods, because they dereference the internal states.
		/// With no walk clip it returns early and leaves those states null, so callers check Usable
		/// first.
		/// </summary>
		public void Setup (Animation animation, AnimationTransition.Transitions transition = AnimationTransition.Transitions.Walking, int layer = 5)
		{
			this.animation = animation;

			if (walk == null)
				return;

			animation.AddMissingClip(walk);
			if(run == null)
				run = walk;

			animation.AddMissingClip(run);
			
			internalWalk = animation[walk.name];
			internalRun = animation[run.name];

			internalWalkTransition = new AnimationTransition(transition, internalWalk, walkDuration, 0.1f);
			internalRunTransition = new AnimationTransition(transition, internalRun, runDuration, 0.1f);

			internalWalk.layer = layer;
			internalRun.layer = layer;
		}

		private Transform[] transforms;
		private bool transformsSet;
		/// <summary>
		/// Limits both clips to the given bones. The transformsSet guard ignores repeated calls
		/// until ClearTransforms runs, so a different bone set needs a clear first.
		/// </summary>
		public void SetTransforms (Transform[] walkAffectedBones)
		{
			if(transformsSet)
				return;

			transforms = walkAffectedBones;
			foreach(Transform t in walkAffectedBones)
			{
				internalWalk.AddMixingTransform(t);
				internalRun.AddMixingTransform(t);
			}
			transformsSet = true;
		}

		public void ClearTransforms()
		{
			if(!transformsSet || transforms == null)
				return;
			
			foreach(Transform t in transforms)
			{
				internalWalk.RemoveMixingTransform(t);
				internalRun.RemoveMixingTransform(t);
			}
			
			transformsSet = false;
		}

		private float stopTimeLeft;
		/// <summary>
		/// Only the first call after playing arms the countdown; later calls just subtract
		/// deltaTime, so a nonzero stopTime needs one call per frame. When the countdown is spent,
		/// both states switch to WrapMode.Once and end after their current cycle. Update passes the
		/// default 0, which switches them at once.
		/// </summary>
		public void StopPlaying (float stopTime = 0)
		{
			if(started)
			{
				stopTimeLeft = stopTime;
			}

			started = false;

			if(stopTimeLeft > 0)
			{
				stopTimeLeft -= Time.deltaTime;
			}else{
				if(internalWalkTransition != null)
				{
					if(internalWalkTransition.animationState.wrapMode != WrapMode.Once)
						internalWalkTransition.animationState.wrapMode = WrapMode.Once;
				}

				if(internalRunTransition != null)
				{
					if(internalRunTransition.animationState.wrapMode != WrapMode.Once)
						internalRunTransition.animationState.wrapMode = WrapMode.Once;
				}
			}
		}

		private float currentWeight;
		public void StartPlayingFactor (float weight, float blendOutTime, float SlowFactor, float modifiedSpeed, float totalWeight)
		{
			// For idle the speed term is fixed at 1, so its playback rate depends only on the clip
			// distances.
			if(internalWalkTransition.transitionType == AnimationTransition.Transitions.Idle)
				modifiedSpeed = 1;

			// Example: speed 2 and animationDistanceWalk 1 give 2; with weightCenter 0.5 the clamp
			// below turns 2 − 0.5 into 1, a full run. Speed 0.8 gives 0.3.
			weight = SlowFactor * modifiedSpeed * (1/animationDistanceWalk);

			// Looping is restored on every call, because StopPlaying may have switched these
			// states to Once.
			internalWalkTransition.animationState.wrapMode = WrapMode.Loop;
			internalRunTransition.animationState.wrapMode = WrapMode.Loop;

			weight = Mathf.Clamp01(weight - weightCenter);

			// The weight moves at most 1 per second, so a full walk-to-run change takes at least
			// one second of calls.
			currentWeight = Mathf.MoveTowards(currentWeight, weight, Time.deltaTime);

			// The rate blends the two speed-over-distance terms. With speed 2, walk distance 1,
			// run distance 2 and currentWeight 0.5, it is 0.5·2 + 0.5·1 = 1.5.
			float actualSpeed = (1-currentWeight) * (SlowFactor * modifiedSpeed * (1/animationDistanceWalk));
			actualSpeed += currentWeight * (SlowFactor * modifiedSpeed * (1/animationDistanceRun));

			internalWalkTransition.ModifyDuration(actualSpeed);
			internalRunTransition.ModifyDuration(actualSpeed);

			// When run fell back to walk, both transitions share one state, so that state takes
			// the whole totalWeight.
			if(internalWalkTransition.animationState == internalRunTransition.animationState)
				internalWalkTransition.animationState.weight = 1 * totalWeight;
			else
			{
				internalWalkTransition.animationState.weight = (1-currentWeight) * totalWeight;
				internalRunTransition.animationState.weight = currentWeight * totalWeight;
			}

			internalWalkTransition.animationState.enabled = true;
			internalRunTransition.animationState.enabled = true;
			
			if(!started)
			{
				started = true;
			}
		}
	}

	[System.Serializable]
	public class AnimationAction
	{

	}

	/// <summary>
	/// Holds two additive clips frozen (speed 0, ClampForever) and poses them by writing
	/// normalizedTime from a smoothed input. Setup does nothing unless both clips exist.
	/// </summary>
	[System.Serializable]
	public class AdditiveCombo
	{
		public AnimationClip minState;
		public AnimationClip maxState;

		public float changeSpeed = 1;
		
		private AnimationState internalMin;
		private AnimationState internalMax;
		private Animation animation;
		private bool started;

		[ShowOnly]
		public int setLayer = 0;

		public bool Usable
		{
			get {
				if (minState != null && maxState != null)
					return true;

				return false;
			}
		}
		
		public void Setup (Animation animation, int layer = 10)
		{
			if(!Usable)
				return;

			setLayer = layer;

			this.animation = animation;

			animation.AddMissingClip(minState);
			animation.AddMissingClip(maxState);
			
			internalMin = animation[minState.name];
			internalMin.layer = layer;
			internalMin.weight = 1;

			internalMax = animation[maxState.name];
			internalMax.layer = layer;
			internalMax.weight = 1;

			internalMax.blendMode = AnimationBlendMode.Additive;
			internalMin.blendMode = AnimationBlendMode.Additive;
			
			internalMax.wrapMode = WrapMode.ClampForever;
			internalMin.wrapMode = WrapMode.ClampForever;
			
			internalMin.speed = 0;
			internalMax.speed = 0;
		}

		private Transform[] transforms;
		private bool transformsSet;
		public void SetTransforms (Transform[] walkAffectedBones)
		{
			if(transformsSet)
				return;
			
			transforms = walkAffectedBones;
			foreach(Transform t in walkAffectedBones)
			{
				internalMin.AddMixingTransform(t);
				internalMax.AddMixingTransform(t);
			}
			transformsSet = true;
		}
		
		public void ClearTransforms()
		{
			if(!transformsSet || transforms == null)
				return;
			
			foreach(Transform t in transforms)
			{
				internalMin.RemoveMixingTransform(t);
				internalMax.RemoveMixingTransform(t);
			}
			
			transformsSet = false;
		}

		private float currentWeight;
		/// <summary>
		/// currentWeight is kept, so the next StartPlayingFactor resumes from the last pose value.
		/// </summary>
		public void StopPlaying ()
		{
			started = false;

			if(internalMin != null)
				internalMin.enabled = false;

			if(internalMax != null)
				internalMax.enabled = false;
		}

		/// <summary>
		/// Needs a successful Setup, because the states are dereferenced without a check; Update
		/// tests Usable before calling this.
		/// </summary>
		public void StartPlayingFactor (float weight)
		{
			if(!internalMax.enabled)
				internalMax.enabled = true;

			if(!internalMin.enabled)
				internalMin.enabled = true;

			// Moves toward the input at changeSpeed per second. With changeSpeed 2 and 0.1 s
			// frames, a target of 0.5 is reached as 0.2, 0.4, 0.5. The same value goes to min, and
			// its negation goes to max.
			currentWeight = Mathf.MoveTowards(currentWeight, weight, Time.deltaTime * changeSpeed);
			
			internalMin.normalizedTime = currentWeight;
			internalMax.normalizedTime = -currentWeight;
		}
	}

	public GameObject head;

	public JETDUnitAnimationAction deathAction;	
	public JETDUnitAnimationAction aimAction;
	public JETDUnitAnimationAction attackAction;
	public JETDUnitAnimationAction damageOverTimeDamage;
	public JETDUnitAnimationAction singleDamage;

	public WalkRunCombo idleCombo;
	public WalkRunCombo walkRunCombo;
	public WalkRunCombo backWalkRunCombo;

	public AdditiveCombo lookUpDown;
	public AdditiveCombo leanLeftRight;
	public AdditiveCombo strafeAnimation;
	public AdditiveCombo aimAnimation;

	/// <summary>
	/// Start sets up each entry's combo, with the transition type chosen from its action.
	/// </summary>
	public List<JETDUnitAnimationState> animationActions = new List<JETDUnitAnimationState>();

	public JETDUnitAnimationAction currentAction;
	public bool performAction = false;

	public bool dead;
	public bool damageOverTime;
	public bool damage;
	public bool attack;
	public bool aiming;
	public float aimAmount;
	
	public float speed;
	public float lean;
	public float lookUp;
	public float strafeDirection;
	public bool move;
	public bool smoothVarySpeed;
	/// <summary>
	/// One-shot request: Update copies its combo into the idle, walk or backward slot by action,
	/// then clears it. The combo is not set up there, so it must be in animationActions.
	/// </summary>
	public JETDUnitAnimationState switchTo;


	/// <summary>
	/// This pair runs at full weight once a transition finishes.
	/// </summary>
	[System.NonSerialized]
	private WalkRunCombo currentPair;
	/// <summary>
	/// This pair is fading in, and is null when no transition is pending. While it is set, Update
	/// queues no other pair.
	/// </summary>
	[System.NonSerialized]
	private WalkRunCombo newPair;
	/// <summary>
	/// Remaining share of currentPair during a fade, counting from 1 down to 0; newPair gets 1
	/// minus this.
	/// </summary>
	public float transitionTime;

	private bool walking = false;
	
	void Start () {
		Animation ani = GetComponent<Animation>();

		AnimationTransition.Transitions walkState = AnimationTransition.Transitions.Idle;
		foreach(JETDUnitAnimationState state in animationActions)
		{
			// Every action type maps to layer 0, the same layer the named combos use below.
			int actionLayer = 0;
			switch (state.action) {
				case ActionType.Idle:
				{
					walkState = AnimationTransition.Transitions.Idle;
					actionLayer = 0;
					break;
				}
				case ActionType.Walk:
				{
					walkState = AnimationTransition.Transitions.Walking;
					actionLayer = 0;
					break;
				}
				case ActionType.Backward:
				{
					walkState = AnimationTransition.Transitions.WalkBackwards;
					actionLayer = 0;
					break;
				}
				default:
				{
					actionLayer = 0;
					break;
				}
			}

			state.animationCombo.Setup(ani, walkState, actionLayer);
		}

		// Passing true gives the death clip ClampForever, so it holds its last pose.
		if(deathAction != null)
			deathAction.Setup(ani, 12, true);

		if(idleCombo != null)
			idleCombo.Setup(ani, AnimationTransition.Transitions.Idle, 0);

		if(walkRunCombo != null)
			walkRunCombo.Setup(ani, AnimationTransition.Transitions.Walking, 0);

		if(backWalkRunCombo != null)
			backWalkRunCombo.Setup(ani, AnimationTransition.Transitions.Walking, 0);

		if(aimAction != null)
			aimAction.Setup(ani, 4);

		if(attackAction != null)
			attackAction.Setup(ani, 5);

		if(damageOverTimeDamage != null)
			damageOverTimeDamage.Setup(ani, 6);

		if(singleDamage != null)
			singleDamage.Setup(ani, 7);

		if(lookUpDown != null)
			lookUpDown.Setup(ani, 10);

		if(leanLeftRight != null)
			leanLeftRight.Setup(ani, 13);

		if(strafeAnimation != null)
			strafeAnimation.Setup(ani, 12);
	}
	
	/// <summary>
	/// Order matters: the dead branch returns first, so nothing else is updated while the unit is
	/// dead.
	/// </summary>
	void Update () {
		if(dead)
		{
			if(deathAction != null)
				deathAction.PlayAction(false);
			return;
		}
		else if(deathAction != null)
		{
			// This runs every frame while alive; Stop fades the death clip only after it has been
			// playing.
			deathAction.Stop(false);
		}

		//play other action if not dead
		if(currentAction != null && performAction)
		{
			// performAction is a one-shot trigger. The action is set up on layer 6 (unless it
			// overrides the layer) each time it fires, then the flag is cleared.
			Animation ani = GetComponent<Animation>();
			currentAction.Setup(ani, 6);
			currentAction.PlayAction(false);
			performAction = false;
		}

		if (switchTo != null)
		{
			switch (switchTo.action) {
				case ActionType.Idle:
				{
					idleCombo = switchTo.animationCombo;
					break;
				}
				case ActionType.Walk:
				{
					walkRunCombo = switchTo.animationCombo;
					break;
				}
				case ActionType.Backward:
				{
					backWalkRunCombo = switchTo.animationCombo;
					break;
				}
				default:
				{
					break;
				}
			}
			switchTo = null;
		}

		walking = true;

		// |speed| below 0.01 selects idle; otherwise positive speed selects walk/run and anything
		// else selects backward. If idle is unusable, speed 0 also falls to the backward branch.
		if(Mathf.Abs(speed) < 0.01f && idleCombo != null && idleCombo.Usable)//idle
		{
			walking = false;

			// A target is queued only when none is pending, so a fade in progress finishes before
			// another starts.
			if(currentPair != idleCombo && newPair == null)
			{
				newPair = idleCombo;
				transitionTime = 1;
			}
		}else{//walk/run

			if(speed > 0 && walkRunCombo != null && walkRunCombo.Usable)
			{
				if(currentPair != walkRunCombo && newPair == null)
				{
					newPair = walkRunCombo;
					transitionTime = 1;
				}
			}
			else if(backWalkRunCombo != null && backWalkRunCombo.Usable)
			{
				if(currentPair != backWalkRunCombo && newPair == null)
				{
					newPair = backWalkRunCombo;
					transitionTime = 1;
				}
			}
		}

		// This stays true after a fade completes, because newPair returns to null while
		// currentPair stays set. That keeps the current pair driven every frame.
		if(currentPair != newPair)
		{
			if(transitionTime > 0)
			{
				float changedFadeTime = 1.0f;
				if(newPair != null)
					changedFadeTime = 1 / Mathf.Clamp(newPair.fadeIn, 0.01f, 10);

				transitionTime -= Time.deltaTime * changedFadeTime;

				if(transitionTime <= 0)
				{
					//disable old pair
					if(currentPair != null)
						currentPair.StopPlaying();

					currentPair = newPair;
					newPair = null;

					transitionTime = 0;
				}
			}
			 
			transitionTime = Mathf.Clamp01(transitionTime);

			if(currentPair != null)
			{
				if(newPair == null)
				{
					// Speed is passed as its magnitude, so backward movement also yields positive
					// playback rates.
					currentPair.StartPlayingFactor (Mathf.Abs(speed) + 0.01f, 0.25f, 1, Mathf.Abs(speed), 1f);
				}
				else
				{
					currentPair.StartPlayingFactor (Mathf.Abs(speed) + 0.01f, 0.25f, 1, Mathf.Abs(speed), transitionTime);
				}
			}
			if(newPair != null)
				newPair.StartPlayingFactor (Mathf.Abs(speed) + 0.01f, 0.25f, 1, Mathf.Abs(speed), 1-transitionTime);
		}

		// Damage is a one-shot flag cleared after playing. Attack below has no Stop call, so its
		// end comes from the clip's wrap mode.
		if(damage)
		{
			if(singleDamage != null)
				singleDamage.PlayAction(true);
			damage = false;
		}

		if(damageOverTime && damageOverTimeDamage != null)
		{
			damageOverTimeDamage.PlayAction(true);
		}
		else if(damageOverTimeDamage != null)
		{
			damageOverTimeDamage.Stop(true);
		}

		if(attack && attackAction != null)
		{
			attackAction.PlayAction(true);
		}

		if(aiming && aimAction != null)
		{
			aimAction.PlayAction(true);
		}
		else if(aimAction != null)
		{
			aimAction.Stop(true);
		}

		// The additive combos are driven every frame, so their smoothed values keep tracking the
		// inputs.
		if(strafeAnimation != null && strafeAnimation.Usable)
		{
			strafeAnimation.StartPlayingFactor(strafeDirection);
		}

		if(leanLeftRight != null && leanLeftRight.Usable)
		{
			leanLeftRight.StartPlayingFactor(lean);
		}

		if(lookUpDown != null && lookUpDown.Usable)
		{
			lookUpDown.StartPlayingFactor(lookUp);
		}

		if(move)
		{
			// A negative speed moves the unit backward.
			transform.position += transform.forward * speed * Time.deltaTime;
		}

		if(smoothVarySpeed)
		{
			// Speed swings between −5 and 5 about every 6.3 s of real time, cycling through the
			// forward, idle and backward pairs. The new value takes effect next frame.
			speed = Mathf.Cos(Time.realtimeSinceStartup) * 5;
		}
	}

	public bool lookingAtTarget;
	public Vector3 target;
	/// <summary>
	/// Unity applies animation before LateUpdate, so LookAt here overrides the animated head
	/// rotation.
	/// </summary>
	void LateUpdate(){

		if(head != null && lookingAtTarget)
		{
			head.transform.LookAt(target);
		}
	}
}
