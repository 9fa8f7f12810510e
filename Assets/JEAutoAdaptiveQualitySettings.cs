/*
 * Watches the average frame rate over fixed windows of unscaled time and lowers graphics when it
 * drops too far. Update waits out a start-up delay and counts frames until detectionDuration
 * passes. It then compares the average with the thresholds, fires the events and rewrites the
 * static flags. DecreaseResolution and DecreaseDetail are both hooked to the confirm button, and
 * loweringResolution decides which one acts; without a button, Update calls the chosen handler
 * directly.
 */
using UnityEngine;

public class JEAutoAdaptiveQualitySettings : MonoBehaviour 
{
	/// <summary>
	/// Static so any script can read them; Update rewrites all three at the end of every window.
	/// </summary>
	static public bool limitSpawnSystemsSmall = false;
	static public bool limitSpawnSystemsMedium = false;
	static public bool useHats = true;
	
	[Range(1,100)]
	public float detectionDuration = 10f;
	[Range(0,100)]
	public float fpsLowerThreshold = 30f;
	[Range(0,100)]
	public float fpsMediumSpawnSystemThreshold = 30f;
	[Range(0,100)]
	public float fpsSmallSpawnSystemThreshold = 20f;
	[Range(0,100)]
	public float fpsLowerResolutionThreshold = 15f;	
	[Range(0,100)]
	public float fpsLowerHatsThreshold = 30f;	
		
	public bool useRemoveExtraItems = true;
	public bool useChangeSetting = true;
	public bool continousDetection = true;
	
	public OnTriggerInteraction systemWantsToLowerTheGraphics;
	public OnTriggerInteraction systemHasLoweredTheGraphics;
	public OnTriggerInteraction lowestSettingNotFastEnough;
	public OnTriggerInteraction fpsIsOkAgain;
	
	public ButtonClicked confirmLoweringSetting;
	
	float totalTime = 0;
	int  totalFrames = 0;
	
	// Delay before the detection starts
	float timeUntilStart = 5f;
	
	/// <summary>
	/// Set just before a lowering request so that, of the two handlers on the same click, only the
	/// matching one proceeds.
	/// </summary>
	bool loweringResolution = false;
	
	/// <summary>
	/// Blocks a new lowering request until a handler runs or the average rises above
	/// fpsLowerThreshold.
	/// </summary>
	bool hasDetected = false;
	
	void Start()
	{
		if(confirmLoweringSetting != null)
		{
			confirmLoweringSetting.OnFullButtonClick += DecreaseDetail;
			confirmLoweringSetting.OnFullButtonClick += DecreaseResolution;
		}
	}
	
	void DecreaseResolution(ButtonClicked sender, bool Clicked)
	{
		if(loweringResolution == false)
			return;
		
		totalTime = 0;
		totalFrames = 0;
		hasDetected = false;
					
		if( JESystemSettings.currentScreenRes == JESystemSettings.JEResolutionLevel.lower )
		{
			lowestSettingNotFastEnough.Trigger();
			return;
		}
		else
		{
			// Decrementing the enum moves one step toward lower, and the check above stops it
			// there.
			JESystemSettings.currentScreenRes -= 1;
			
			systemHasLoweredTheGraphics.Trigger();
			if(continousDetection == false)
				enabled = false;
		}
	}
	
	void DecreaseDetail(ButtonClicked sender, bool Clicked)
	{
		if(loweringResolution == true)
			return;
		
		totalTime = 0;
		totalFrames = 0;
		hasDetected = false;
		
		JELevelOfDetailObject.LODLevels currentLOD = JELevelOfDetailManager.GetSetLODLevel( JELevelOfDetailObject.LODLevels.High );
		
		
		if(currentLOD == JELevelOfDetailObject.LODLevels.Low)
			{
				lowestSettingNotFastEnough.Trigger();
				enabled = false;
			}
		else 
		{
			// Adding one steps toward Low, since Low is the floor checked above.
			currentLOD += 1;
			JELevelOfDetailManager.SetDetailLevel(currentLOD);
			systemHasLoweredTheGraphics.Trigger();
			if(continousDetection == false)
				enabled = false;
		}
	}
	
	void IncreaseDetail(ButtonClicked sender, bool Clicked)
	{
		totalTime = 0;
		totalFrames = 0;
		hasDetected = false;
		
		JELevelOfDetailObject.LODLevels currentLOD = JELevelOfDetailManager.GetSetLODLevel( JELevelOfDetailObject.LODLevels.High );
		
		
		if(currentLOD == JELevelOfDetailObject.LODLevels.High)
			{
				// Once detail is already at High, raising resolution one step is the only increase
				// left, stopping at pixelPerfect.
				if(JESystemSettings.currentScreenRes != JESystemSettings.JEResolutionLevel.pixelPerfect)
					JESystemSettings.currentScreenRes += 1;
				return;
			}
		else 
		{
			currentLOD -= 1;
			JELevelOfDetailManager.SetDetailLevel(currentLOD);
			
			if(continousDetection == false)
				enabled = false;
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Restarts the warm-up and the window so time spent paused is not averaged in.
		timeUntilStart = 5f;
		totalTime = 0;
		totalFrames = 0;
	}
	
	void Update () 
	{
		float deltaTime = Time.unscaledDeltaTime; 		
		if(Globals.unscaledTimeSinceLevelStart <= deltaTime)
			return;
		
		
		timeUntilStart -= deltaTime;
		if(timeUntilStart > 0f)
		{
			return;
		}
		
			
		totalTime += deltaTime;
		totalFrames++;
		

		if(totalTime > detectionDuration)
		{
			JELevelOfDetailObject.LODLevels currentLOD = JELevelOfDetailManager.GetSetLODLevel( JELevelOfDetailObject.LODLevels.High );
			
			// Example: 250 frames over 10.02 seconds gives about 24.95 fps. With the defaults that
			// is below 30 but not below 15, so detail is lowered and hats are turned off; at Low,
			// only the medium spawn limit is set.
			float averageFPS = totalFrames / totalTime;
			
			// Resolution is chosen when fps is below its own threshold, the display is wider than
			// 1280 and it is not already lower; otherwise detail drops unless LOD is Low.
			if(hasDetected == false && useChangeSetting == true
			  && (fpsLowerThreshold > averageFPS
			  || fpsLowerResolutionThreshold > averageFPS))
			{
				// If the user isnt already at the lower resolution
				if(fpsLowerResolutionThreshold > averageFPS
				  && Screen.currentResolution.width > 1280 && JESystemSettings.currentScreenRes != JESystemSettings.JEResolutionLevel.lower)
				{
					hasDetected = true;
					
					systemWantsToLowerTheGraphics.Trigger();
					loweringResolution = true;
					
					// Incase the user hasnt setup an approval window
					if(confirmLoweringSetting == null)
						DecreaseResolution(null, true);
				}
				else if(fpsLowerThreshold > averageFPS && currentLOD != JELevelOfDetailObject.LODLevels.Low)
				{
					hasDetected = true;
					
					systemWantsToLowerTheGraphics.Trigger();
					loweringResolution = false;
					
					// Incase the user hasnt setup an approval window
					if(confirmLoweringSetting == null)
						DecreaseDetail(null, true);
				}
			}
			else
			{
				if(fpsLowerThreshold < averageFPS)
				{
					fpsIsOkAgain.Trigger();
					hasDetected = false;
				}
			}
			
			if(useRemoveExtraItems == true 
				&& fpsLowerHatsThreshold > averageFPS)
			{
				useHats = false;
			}
			else useHats = true;
			
			// Spawn limits apply only once LOD is at Low; at any other level both are cleared.
			if(currentLOD == JELevelOfDetailObject.LODLevels.Low)
			{
				if(fpsSmallSpawnSystemThreshold > averageFPS)
				{
					limitSpawnSystemsSmall = true;
				}
				else limitSpawnSystemsSmall = false;
				
				if(fpsMediumSpawnSystemThreshold > averageFPS)
				{
					limitSpawnSystemsMedium = true;
				}
				else limitSpawnSystemsMedium = false;
			}
			else
			{
				limitSpawnSystemsSmall = false;
				limitSpawnSystemsMedium = false;
			}
			
			
			
			totalTime = 0;
			totalFrames = 0;
		}
	}
}
