using UnityEngine;

public static class ExtensionJESoundClip
{
	/// <summary>
	/// Call this method to play the sound. Null values are ignored
	/// </summary>
	/// <param name="soundClip"></param>
	public static void PlayClip( this JESoundClip soundClip )
	{
		// Lets callers play an unassigned clip field without checking it first.
		if(soundClip == null)
			return;
		
		soundClip.InternalPlayClip( );
	}
}
