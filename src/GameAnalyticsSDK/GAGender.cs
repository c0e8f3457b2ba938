/*
 * Gender values; Undefined is 0, male 1, female 2.
 */
namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		Undefined,
		male,
		female,
	}
}
