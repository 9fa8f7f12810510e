/*
 * Numbering starts at 1, so Female is 2; zero names no member.
 */
namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		Male = 1,
		Female
	}
}
