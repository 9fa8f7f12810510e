using UnityEngine;

/// <summary>
/// A sound to play: its AudioSource (or the one on this object) at NGUI's sound volume. Play it
/// with PlayClip (ExtensionJESoundClip), which ignores null.
/// </summary>
public class JESoundClip : MonoBehaviour
{
	public AudioSource source;

	public void InternalPlayClip()
	{
		AudioSource s = source != null ? source : GetComponent<AudioSource>();
		if(s == null || NGUITools.soundVolume <= 0f)
			return;
		s.volume = NGUITools.soundVolume;
		s.Play();
	}
}
