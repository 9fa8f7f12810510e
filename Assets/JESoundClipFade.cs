/*
 * Keeps the most recently awakened instance in track1Fade. Each enable restarts the fade from the
 * track's current volume, and the fade runs on unscaled time, so pausing does not stall it.
 */
using UnityEngine;

// Music track 1: when enabled, fades track to NGUITools.musicVolume over fadeTime.
public class JESoundClipFade : MonoBehaviour
{
	public static JESoundClipFade track1Fade;

	public AudioSource track;
	public float fadeTime = 1f;

	float startVolume;
	float elapsed;

	void Awake()
	{
		track1Fade = this;
	}

	void OnDestroy()
	{
		if(track1Fade == this) track1Fade = null;
	}

	void OnEnable()
	{
		elapsed = 0f;
		if(track != null) startVolume = track.volume;
	}

	void Update()
	{
		if(track == null)
			return;
		elapsed += Time.unscaledDeltaTime;
		// A zero fadeTime jumps straight to the target volume.
		float f = fadeTime > 0f ? Mathf.Clamp01(elapsed / fadeTime) : 1f;
		track.volume = Mathf.Lerp(startVolume, NGUITools.musicVolume, f);
	}
}
