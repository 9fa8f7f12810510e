/*
 * Source is 1 and Sink is 2, so zero names no member.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Source = 1,
		Sink
	}
}
