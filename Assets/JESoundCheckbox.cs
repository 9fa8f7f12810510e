using UnityEngine;
/// <summary>
/// Simple example script of how a UI checkbox can be implemented.
/// </summary>

public class JESoundCheckbox : MonoBehaviour
{
	/// <summary>
	/// An image that's used to indicate the checkbox's active state, if any.
	/// </summary>

	public UISprite checkSprite;
	
	bool lastChecked = true;
	
	public float soundLevelOnEnable = 0.5f;
	
	void changeStatus(bool status)
	{
		lastChecked = status;
		
		if(checkSprite != null)
			checkSprite.enabled = status;
	}
	
	// Check if anything has changed
	void Start()
	{
		if(NGUITools.soundVolume <= 0f)
			changeStatus(false);
		else changeStatus(true);
	}
	
	/// <summary>
	/// Resyncs with the sound volume each time the checkbox is shown, since another control may
	/// have changed it.
	/// </summary>
	void OnEnable()
	{
		if(NGUITools.soundVolume <= 0f)
			changeStatus(false);
		else changeStatus(true);
	}
	
	void OnClick()
	{
		lastChecked = !lastChecked;
		
		changeStatus(lastChecked);
		
		// Turning sound back on restores soundLevelOnEnable rather than the previous volume.
		if(lastChecked == true)
			NGUITools.soundVolume = soundLevelOnEnable;
		else NGUITools.soundVolume = 0f;
	}
	
	void Update()
	{
		changeStatus(lastChecked);
	}
}
