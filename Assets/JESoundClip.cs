using UnityEngine;

// Plays this object's AudioSource at NGUI's sound volume.
public class JESoundClip : MonoBehaviour
{
	public void InternalPlayClip()
	{
		AudioSource s = GetComponent<AudioSource>();
		if(s == null || NGUITools.soundVolume <= 0f)
			return;
		s.volume = NGUITools.soundVolume;
		s.Play();
	}
}
