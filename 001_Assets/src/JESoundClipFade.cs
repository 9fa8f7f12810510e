using UnityEngine;

/// <summary>
/// When enabled, fades its music track from the current volume to NGUITools.musicVolume over
/// fadeTime seconds. The fade of track 1 registers as track1Fade, so it can be restarted.
/// </summary>
public class JESoundClipFade : MonoBehaviour
{
	public static JESoundClipFade track1Fade;

	public AudioSource track;
	public int trackNumber = 1;
	public float fadeTime = 1f;

	float startVolume;
	float elapsed;

	void Awake()
	{
		if(trackNumber == 1) track1Fade = this;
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
		float f = fadeTime > 0f ? Mathf.Clamp01(elapsed / fadeTime) : 1f;
		track.volume = Mathf.Lerp(startVolume, NGUITools.musicVolume, f);
	}
}
