/*
 * Progression states Start, Complete and Fail, after Undefined at 0.
 */
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail,
	}
}
