using UnityEngine;
/// <summary>
/// Simple example script of how a UI checkbox can be implemented.
/// </summary>

public class JEMusicCheckbox : MonoBehaviour
{
	/// <summary>
	/// An image that's used to indicate the checkbox's active state, if any.
	/// </summary>

	public UISprite checkSprite;
	
	/// <summary>
	/// Mirrors the checkbox state; Start overwrites it from the current music volume.
	/// </summary>
	bool lastChecked = true;
	
	public float musicLevelOnEnable = 0.35f;
	
	void changeStatus(bool status)
	{
		lastChecked = status;
		
		if(checkSprite != null)
			checkSprite.enabled = status;
	}
	
	void OnClick()
	{
		lastChecked = !lastChecked;
		
		changeStatus(lastChecked);
		
		if(lastChecked == true)
			NGUITools.musicVolume = musicLevelOnEnable;
		else NGUITools.musicVolume = 0f;
		
		// Toggling the fade object off and on restarts it so the new volume takes effect.
		if(JESoundClipFade.track1Fade != null)
		{
			JESoundClipFade.track1Fade.gameObject.SetActive(false);
			JESoundClipFade.track1Fade.gameObject.SetActive(true);
		}
	}
	
	// Check if anything has changed
	void Start()
	{
		if(NGUITools.musicVolume <= 0f)
			changeStatus(false);
		else changeStatus(true);
	}
	
	void Update()
	{
		// Reapplies the stored state every frame so the sprite stays in sync with lastChecked.
		changeStatus(lastChecked);
	}
}
