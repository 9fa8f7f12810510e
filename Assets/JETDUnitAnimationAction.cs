/*
 * Wraps one clip as an action on a legacy Animation. Setup registers the clip and sets its layer,
 * wrap mode and playback speed, and PlayAction cross-fades it in. Stop fades out looping or death
 * actions by lowering their weight over fadeOutTime across repeated calls. Optional bone lists can
 * limit the clip to parts of the body while the unit moves.
 */
using UnityEngine;
using Assets.Scripts.Base;

public class JETDUnitAnimationAction : MonoBehaviour {

	public AnimationClip action;
	public Transform[] onlyAllowWhenMoving;
	public Transform[] onlyAllowNormal;

	public WrapMode setWrapMode = WrapMode.Once;
	public float clipDuration = 1;

	private float _clipDuration = 1.0f;
	private AnimationState internalAction;
	private AnimationTransition internalActionTransition;

	private Animation animation;

	[ShowOnly]
	public int setLayer = 0;

	public float fadeInTime = 0.1f;
	public float fadeOutTime = 0.1f;

	[Header("Set to a positive value to override the layer")]
	public int overrideLayer = -1;
	
	private bool deathAction;
	private bool playing;
	private float stoppingTime;
	public bool looping = false;

	public bool Usable
	{
		get {
			if (action != null)
				return true;
			
			return false;
		}
	}
	
	// Use this for initialization
	public void Setup (Animation ani, int layer = 6, bool deathAnimation = false) {

		// Without a clip nothing is set up, and the Usable checks in the other methods keep them
		// from touching the null state.
		if(!Usable)
			return;
		
		animation = ani;

		// Any overrideLayer of 0 or more replaces the layer the caller passes.
		if (overrideLayer >= 0)
			layer = overrideLayer;

		setLayer = layer;

		
		animation.AddMissingClip(action);
		internalAction = animation[action.name];
		
		SetClipDuration();
		
		internalAction.layer = layer;
		// Wrap mode precedence: setWrapMode, then Loop if looping, then ClampForever for a death
		// action.
		internalAction.wrapMode = setWrapMode;

		if (looping)
			internalAction.wrapMode = WrapMode.Loop;
		
		deathAction = deathAnimation;
		
		if(deathAnimation)
			internalAction.wrapMode = WrapMode.ClampForever;
	}

	public void PlayAction(bool walking) {

		if(!Usable)
			return;

		if(walking)
		{
			// While walking, the clip is limited to onlyAllowWhenMoving; otherwise that limit is
			// removed.
			SetTransforms(onlyAllowWhenMoving);
		}
		else
		{
			ClearTransforms();
		}

		// Wrap modes are reapplied here because Stop sets Once at the end of a fade.
		if(looping)
			internalAction.wrapMode = WrapMode.Loop;

		if(deathAction)
		if(internalAction.wrapMode != WrapMode.ClampForever)
			internalAction.wrapMode = WrapMode.ClampForever;

		// Picks up clipDuration edits made after Setup.
		float changedTime = clipDuration - _clipDuration;
		if(Mathf.Abs(changedTime) > 0.001f)
		{
			SetClipDuration();
		}
		
		animation.CrossFade(internalAction.name, fadeInTime);
		playing = true;
	}

	private void SetClipDuration()
	{
		clipDuration = Mathf.Abs(clipDuration);
		if(clipDuration < 0.001f)
			clipDuration = 0.001f;

		// Example: a 2 s clip with clipDuration 0.5 plays at speed 4. Negative durations are made
		// positive, and 0 becomes 0.001.
		float speed = internalAction.length / clipDuration;
		_clipDuration = clipDuration;
		internalAction.speed = speed;
	}

	public void Stop (bool walking) {

		if(!Usable)
			return;

		// Only looping and death actions fade here; any other action keeps playing true and ends
		// by its own wrap mode. The first call after playing starts the weight at 1.
		if((looping && internalAction.wrapMode == WrapMode.Loop) || (deathAction && internalAction.wrapMode == WrapMode.ClampForever))
		{
			if(playing)
			{
				stoppingTime = 1;
				internalAction.weight = Mathf.Clamp01(stoppingTime);
				playing = false;
			}
		}

		if(!playing && stoppingTime > 0)
		{
			// A fadeOutTime of 0.25 removes 4 per second, so the weight reaches 0 in 0.25 s; at
			// 0.01 or less it drops at once.
			if(fadeOutTime > 0.01f)
				stoppingTime -= Time.deltaTime * (1.0f/fadeOutTime);
			else
				stoppingTime = -1;

			if(stoppingTime < 0)
				internalAction.wrapMode = WrapMode.Once;

			internalAction.weight = Mathf.Clamp01(stoppingTime);
		}
	}

	private Transform[] transforms;
	private bool transformsSet;
	public void SetTransforms (Transform[] walkAffectedBones)
	{
		if(!Usable)
			return;

		// Repeated calls are ignored until ClearTransforms, so the first bone set stays in place.
		if(transformsSet)
			return;
		
		transforms = walkAffectedBones;
		foreach(Transform t in walkAffectedBones)
		{
			internalAction.AddMixingTransform(t);
		}
		transformsSet = true;
	}
	
	public void ClearTransforms()
	{
		if(!Usable)
			return;

		if(!transformsSet || transforms == null)
			return;
		
		foreach(Transform t in transforms)
		{
			internalAction.RemoveMixingTransform(t);
		}
		
		transformsSet = false;
	}
}
