using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Base;

// A tower-defence unit. Activation picks its walk speed; from its first frame it walks its lane
// (plus randomOffset), fights through attackSystem (none while a weapon switch runs), and is
// removed when it dies or reaches the lane's end.
public class JETDUnit : ActionBase {
	public delegate void UnitEvent(JETDUnit unit);

	public static List<JETDUnit> active = new List<JETDUnit>();

	public string DisplayName = "Unit";
	public JETag.JETagSimple unitType;
	public int team;
	public Vector2 minMaxWalkSpeed = new Vector2(1f, 1.5f);
	public float walkSpeed;
	public JETDPath lane;
	public Vector3 randomOffset;
	public float damageOnExit = 1f;
	public float corpseTime = 2f;

	public JETDUnitAttack attackSystem;
	public JETDUnitSwitchAttack activeSwitch;
	public List<JETDUnitSwitchAttack> switchQueue = new List<JETDUnitSwitchAttack>();

	[NonSerialized] public bool hasBeenEnabled;
	[NonSerialized] public bool hasBeenActivated;
	public event UnitEvent onInitialized;

	int laneIndex;
	Vector3 order;
	bool hasOrder;
	bool dead;
	float deadTime;
	float stunTime;
	JETDUnitAnimation unitAnimation;
	AnimationTransitionManager transitions;

	[Serializable]
	public class AnimationClipTime {
		public AnimationClip clip;
		public float time = 1f;
		public AnimationTransition.Transitions transition = AnimationTransition.Transitions.Idle;
	}

	public AnimationTransitionManager TransitionManager {
		get {
			if (transitions == null) transitions = new AnimationTransitionManager(GetComponent<Animation>());
			return transitions;
		}
	}

	void Awake() {
		unitAnimation = GetComponent<JETDUnitAnimation>();
	}

	protected override void OnEnable() {
		base.OnEnable();
		active.Add(this);
		walkSpeed = UnityEngine.Random.Range(minMaxWalkSpeed.x, minMaxWalkSpeed.y);
		laneIndex = 1;
		hasOrder = false;
		stunTime = 0f;
		dead = false;
		if (unitAnimation != null) unitAnimation.dead = false;
		hasBeenActivated = false;
		hasBeenEnabled = true;
	}

	void OnDisable() {
		active.Remove(this);
		Removed();
	}

	public void AddAnimationClipTime(AnimationClipTime clipTime, bool replace) {
		Animation anim = GetComponent<Animation>();
		if (clipTime == null || clipTime.clip == null || anim == null) return;
		anim.AddMissingClip(clipTime.clip);
		TransitionManager.AddTransition(new AnimationTransition(clipTime.transition, anim[clipTime.clip.name], clipTime.time, 0.1f), replace);
	}

	// An order replaces the lane walk until the unit gets there.
	public override void GoToPosition(Vector3 position) {
		order = position;
		hasOrder = true;
	}

	// Holds the unit (no walking or attacking) for time, playing the given transition.
	public void Stun(AnimationTransition.Transitions transition, float time) {
		stunTime = time;
		TransitionManager.TransitionToState(transition);
	}

	public override void Removed() {
		base.Removed();
		dead = true;
		deadTime = corpseTime;
		if (unitAnimation != null) unitAnimation.dead = true;
	}

	void Update() {
		if (!hasBeenActivated) {
			hasBeenActivated = true;
			if (onInitialized != null) onInitialized(this);
		}
		if (dead) {
			deadTime -= Time.deltaTime;
			if (deadTime <= 0f) gameObject.SetActive(false);
			return;
		}
		if (activeSwitch != null) {
			activeSwitch.RunSwitch();
			while (activeSwitch == null && switchQueue.Count > 0) {
				JETDUnitSwitchAttack next = switchQueue[0];
				switchQueue.RemoveAt(0);
				if (next != null) next.gameObject.SetActive(true);
			}
		}
		if (stunTime > 0f) {
			stunTime -= Time.deltaTime;
			return;
		}
		bool engaged = activeSwitch == null && attackSystem != null && attackSystem.UpdateAttack();
		bool moving = !engaged && Walk();
		TransitionManager.Update(moving);
		if (unitAnimation != null) unitAnimation.speed = moving ? walkSpeed : 0f;
	}

	bool Walk() {
		if (walkSpeed <= 0f) return false;
		if (hasOrder) {
			hasOrder = MoveTo(order);
			return true;
		}
		if (lane == null) return false;
		if (laneIndex >= lane.Count) {
			if (SniperHealth.Current != null && SniperHealth.Current.healthBase != null) SniperHealth.Current.healthBase.Damage(damageOnExit);
			Removed();
			gameObject.SetActive(false);
			return false;
		}
		if (!MoveTo(lane.GetCurrent(laneIndex) + randomOffset)) laneIndex++;
		return true;
	}

	// One step toward target, facing it; false once there.
	bool MoveTo(Vector3 target) {
		Vector3 flat = new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z);
		if (flat.magnitude > Globals.EPSILON) transform.rotation = Quaternion.LookRotation(flat);
		return WalkBase.WalkInsidePOI(transform, walkSpeed, target) >= Globals.EPSILON;
	}

	// The unit's transitions by type. A timed one (weapon switch, stun) falls back to walking or
	// idle when its duration is over.
	public class AnimationTransitionManager {
		Animation animation;
		Dictionary<AnimationTransition.Transitions, AnimationTransition> transitions = new Dictionary<AnimationTransition.Transitions, AnimationTransition>();
		AnimationTransition.Transitions current = AnimationTransition.Transitions.Idle;
		float timeLeft;

		public AnimationTransitionManager(Animation animation) {
			this.animation = animation;
		}

		public void ChangeTransitionClip(AnimationTransition.Transitions type, AnimationState state) {
			AnimationTransition old;
			float duration = state != null ? state.length : 1f, fade = 0.1f;
			if (transitions.TryGetValue(type, out old)) {
				duration = old.duration;
				fade = old.fade;
			}
			AddTransition(new AnimationTransition(type, state, duration, fade), true);
		}

		public void AddTransition(AnimationTransition transition, bool replace) {
			if (transition == null || (!replace && transitions.ContainsKey(transition.transitionType))) return;
			transitions[transition.transitionType] = transition;
			if (transition.transitionType == current) Play(transition);
		}

		public void TransitionToState(AnimationTransition.Transitions type) {
			AnimationTransition transition;
			if (!transitions.TryGetValue(type, out transition)) return;
			current = type;
			bool looping = type == AnimationTransition.Transitions.Idle || type == AnimationTransition.Transitions.Walking || type == AnimationTransition.Transitions.WalkBackwards;
			timeLeft = looping ? 0f : transition.duration;
			Play(transition);
		}

		public void Update(bool moving) {
			if (timeLeft > 0f) {
				timeLeft -= Time.deltaTime;
				if (timeLeft > 0f) return;
			}
			AnimationTransition.Transitions wanted = moving ? AnimationTransition.Transitions.Walking : AnimationTransition.Transitions.Idle;
			if (current != wanted) TransitionToState(wanted);
		}

		void Play(AnimationTransition transition) {
			if (animation != null && transition.animationState != null) animation.CrossFade(transition.animationState.name, transition.fade);
		}
	}
}
