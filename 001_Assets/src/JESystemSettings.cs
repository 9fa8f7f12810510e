using UnityEngine;
using Assets.Scripts.System.Security;

/// <summary>
/// System-wide settings. Setting currentScreenRes saves it and applies the screen resolution as a
/// fraction of the monitor's.
/// </summary>
public class JESystemSettings
{
	public enum JEResolutionLevel
	{
		lower,
		low,
		medium,
		high,
		pixelPerfect
	}

	static readonly float[] resolutionScale = { 0.5f, 0.625f, 0.75f, 0.875f, 1f };

	public static JEResolutionLevel currentScreenRes
	{
		get { return (JEResolutionLevel)JEDataAccess.GetInt("screenResolution", (int)JEResolutionLevel.pixelPerfect); }
		set
		{
			if(value < JEResolutionLevel.lower) value = JEResolutionLevel.lower;
			if(value > JEResolutionLevel.pixelPerfect) value = JEResolutionLevel.pixelPerfect;
			JEDataAccess.SetInt("screenResolution", (int)value);
			float scale = resolutionScale[(int)value];
			Resolution native = Screen.currentResolution;
			Screen.SetResolution((int)(native.width * scale), (int)(native.height * scale), true);
		}
	}
}
