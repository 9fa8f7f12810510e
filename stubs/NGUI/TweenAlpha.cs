// Stand-in for NGUI (TweenAlpha)
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;

	/// <summary>
	/// Only keeps the blended value; NGUI's TweenAlpha also applies it as the alpha of its target.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished) {
		value = Mathf.Lerp(from, to, factor);
	}
}
