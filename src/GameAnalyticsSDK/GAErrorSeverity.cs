/*
 * Error severities from Debug (1) to Critical (5); Undefined is 0.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical,
	}
}
