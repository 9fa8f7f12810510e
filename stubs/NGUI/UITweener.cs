// Stand-in for NGUI (UITweener)
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float tweenFactor = 0f;

	public float amountPerDelta {
		get { return duration > 0f ? 1f / duration : 1000f; }
	}

	void Update() {
		// One forward run at a constant rate; NGUI's tweener also applies delay, curve and loop or
		// ping-pong styles.
		tweenFactor = Mathf.Clamp01(tweenFactor + amountPerDelta * Time.deltaTime);
		bool finished = tweenFactor >= 1f;
		Sample(tweenFactor, finished);
		if (finished) enabled = false;
	}

	public void Reset() {
		tweenFactor = 0f;
		Sample(0f, false);
	}

	public void Sample(float factor, bool isFinished) {
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
