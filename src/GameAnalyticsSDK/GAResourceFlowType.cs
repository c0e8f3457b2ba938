/*
 * Resource flow direction: Source (1) or Sink (2); Undefined is 0.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink,
	}
}
