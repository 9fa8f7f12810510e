// System-wide settings.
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

	/// <summary>
	/// Starts at pixelPerfect until other code assigns a level.
	/// </summary>
	public static JEResolutionLevel currentScreenRes = JEResolutionLevel.pixelPerfect;
}
