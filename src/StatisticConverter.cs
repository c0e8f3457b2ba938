/*
 * Converts a time to an integer statistic that is larger for shorter times, and converts it back.
 */
using UnityEngine;

public class StatisticConverter
{	
	public static int GetStatisticValueFromTime(float time)
	{
		// The cast truncates to hundredths: 12.345 s gives 1234, and converting back gives 12.34.
		int time100 = (int)(time*100);
		return Defs.kStatisticConverter - time100;
	}

	public static float GetTimeFromStatisticValue(int statisticValue)
	{
		int time100 = Defs.kStatisticConverter - statisticValue;
		return (float)time100 / 100f;
	}
}
