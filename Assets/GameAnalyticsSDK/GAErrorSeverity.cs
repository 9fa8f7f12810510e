/*
 * Severity levels numbered from 1, so Debug is 1 and Critical 5.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Debug = 1,
		Info,
		Warning,
		Error,
		Critical,	
	}
}
