using System;

public static class GameEngineMath
{
	/// <summary>
	/// Clamps value to the source range and maps it linearly onto the destination range: srcMin
	/// gives dstMin and srcMax gives dstMax.
	/// </summary>
	public static float ScaleValueWithSourceClamped(float value, float srcMin, float srcMax, float dstMin, float dstMax)
	{
		if (srcMax == srcMin)
		{
			return dstMin;
		}
		float clamped = Math.Max(Math.Min(srcMin, srcMax), Math.Min(Math.Max(srcMin, srcMax), value));
		float t = (clamped - srcMin) / (srcMax - srcMin);
		return dstMin + (dstMax - dstMin) * t;
	}

	/// <summary>
	/// As ScaleValueWithSourceClamped, but the other way round: srcMin gives dstMax and srcMax
	/// gives dstMin.
	/// </summary>
	public static float ScaleValueInvertedWithSourceClamped(float value, float srcMin, float srcMax, float dstMin, float dstMax)
	{
		return ScaleValueWithSourceClamped(value, srcMin, srcMax, dstMax, dstMin);
	}
}
