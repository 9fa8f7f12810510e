using Assets.Scripts.System.Security;

/// <summary>
/// System-wide settings; currentScreenRes is saved between runs.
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

	public static JEResolutionLevel currentScreenRes
	{
		get { return (JEResolutionLevel)JEDataAccess.GetInt("screenResolution", (int)JEResolutionLevel.pixelPerfect); }
		set
		{
			if(value < JEResolutionLevel.lower) value = JEResolutionLevel.lower;
			if(value > JEResolutionLevel.pixelPerfect) value = JEResolutionLevel.pixelPerfect;
			JEDataAccess.SetInt("screenResolution", (int)value);
		}
	}
}
