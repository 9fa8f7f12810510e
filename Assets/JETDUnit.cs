/*
 * A lane-walking combat unit, listed in the static active list while enabled. Each Update raises
 * onInitialized once, then either counts down a death before deactivating, or runs a pending
 * weapon switch, attacks through attackSystem, and otherwise walks to a given order or along the
 * lane. The nested manager crossfades idle, walking and timed clips depending on whether the unit
 * moved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Base;

// A tower-defence unit: walks its lane, fights through attackSystem, is removed on death or at the end.
public class JETDUnit : ActionBase {
	public static List<JETDUnit> active = new List<JETDUnit>();

	public string DisplayName = "Unit";
	public JETag.JETagSimple unitType;
	public int team;
	public Vector2 minMaxWalkSpeed = new Vector2(1f, 1.5f);
	public float walkSpeed;
	public JETDPath lane;
	public Vector3 randomOffset;

	public JETDUnitAttack attackSystem;
	public JETDUnitSwitchAttack activeSwitch;
	public List<JETDUnitSwitchAttack> switchQueue = new List<JETDUnitSwitchAttack>();

	[NonSerialized] public bool hasBeenEnabled;
	[NonSerialized] public bool hasBeenActivated;
	public event Action<JETDUnit> onInitialized;

	int laneIndex;
	Vector3 order;
	bool hasOrder;
	bool dead;
	float deadTime;
	JETDUnitAnimation unitAnimation;
	AnimationTransitionManager transitions;

	[Serializable]
	public class AnimationClipTime : AttackBase.AnimationClipTime {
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
		// A new speed is drawn on every enable, so reused units vary. The walk restarts at lane
		// index 1.
		walkSpeed = UnityEngine.Random.Range(minMaxWalkSpeed.x, minMaxWalkSpeed.y);
		laneIndex = 1;
		hasOrder = false;
		dead = false;
		if (unitAnimation != null) unitAnimation.dead = false;
		hasBeenActivated = false;
		hasBeenEnabled = true;
	}

	void OnDisable() {
		active.Remove(this);
		// Disabling counts as removal, so a unit switched off by any path is also marked dead.
		Removed();
	}

	public void AddAnimationClipTime(AnimationClipTime clipTime, bool replace) {
		Animation anim = GetComponent<Animation>();
		if (clipTime == null || clipTime.clip == null || anim == null) return;
		anim.AddMissingClip(clipTime.clip);
		TransitionManager.AddTransition(new AnimationTransition(AnimationTransition.Transitions.Idle, anim[clipTime.clip.name], clipTime.time, 0.1f), replace);
	}

	// An order replaces the lane walk until the unit gets there.
	public override void GoToPosition(Vector3 position) {
		order = position;
		hasOrder = true;
	}

	public override void Removed() {
		base.Removed();
		dead = true;
		// Update counts this down and deactivates the object after two seconds.
		deadTime = 2f;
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
			// RunSwitch may clear activeSwitch. While it stays null and entries remain, queued
			// switch objects are activated in order, and null entries are dropped.
			while (activeSwitch == null && switchQueue.Count > 0) {
				JETDUnitSwitchAttack next = switchQueue[0];
				switchQueue.RemoveAt(0);
				if (next != null) next.gameObject.SetActive(true);
			}
		}
		// Attacking or switching weapons stops walking. The moving flag drives both the transition
		// choice and the animation speed.
		bool engaged = activeSwitch == null && attackSystem != null && attackSystem.UpdateAttack();
		bool moving = !engaged && Walk();
		TransitionManager.Update(moving);
		if (unitAnimation != null) unitAnimation.speed = moving ? walkSpeed : 0f;
	}

	bool Walk() {
		if (walkSpeed <= 0f) return false;
		if (hasOrder) {
			// MoveTo returning false is taken as arrival and ends the order, but this frame still
			// counts as moving.
			hasOrder = WalkBase.MoveTo(transform, walkSpeed, order);
			return true;
		}
		if (lane == null) return false;
		if (laneIndex >= lane.Count) {
			// Walking past the last lane point costs the player one point of health.
			if (SniperHealth.Current != null) SniperHealth.Current.healthBase.Damage(1f);
			gameObject.SetActive(false);
			return false;
		}
		// Each arrival advances laneIndex. randomOffset shifts every lane point by the same amount
		// for this unit.
		if (!WalkBase.MoveTo(transform, walkSpeed, lane.GetCurrent(laneIndex) + randomOffset)) laneIndex++;
		return true;
	}

	// The unit's transitions; a timed one (weapon switch) falls back to walking or idle.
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
			// Replacing a clip keeps the earlier duration and fade. A new type takes the clip's
			// own length (1 second if there is no state) and a 0.1 fade.
			float duration = state != null ? state.length : 1f, fade = 0.1f;
			if (transitions.TryGetValue(type, out old)) {
				duration = old.duration;
				fade = old.fade;
			}
			AddTransition(new AnimationTransition(type, state, duration, fade), true);
		}

		public void AddTransition(AnimationTransition transition, bool replace) {
			if (!replace && transitions.ContainsKey(transition.transitionType)) return;
			transitions[transition.transitionType] = transition;
			if (transition.transitionType == current) Play(transition);
		}

		public void TransitionToState(AnimationTransition.Transitions type) {
			AnimationTransition transition;
			if (!transitions.TryGetValue(type, out transition)) return;
			current = type;
			bool looping = type == AnimationTransition.Transitions.Idle || type == AnimationTransition.Transitions.Walking;
			// Idle and walking loop with no timer. Other types hold for their duration before
			// Update may leave them.
			timeLeft = looping ? 0f : transition.duration;
			Play(transition);
		}

		public void Update(bool moving) {
			// Example: a 0.5-second switch blocks changes for 0.5 seconds of game time. After
			// that, the first Update picks walking or idle.
			if (timeLeft > 0f) {
				timeLeft -= Time.deltaTime;
				if (timeLeft > 0f) return;
			}
			AnimationTransition.Transitions wanted = moving ? AnimationTransition.Transitions.Walking : AnimationTransition.Transitions.Idle;
			// If no transition is registered for the wanted type, current is left unchanged and
			// the request repeats every frame.
			if (current != wanted) TransitionToState(wanted);
		}

		void Play(AnimationTransition transition) {
			if (animation != null && transition.animationState != null) animation.CrossFade(transition.animationState.name, transition.fade);
		}
	}
}
