/*
 * Start is 1, Complete 2 and Fail 3; zero names no member.
 */
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Start = 1,
		Complete,
		Fail
	}
}
