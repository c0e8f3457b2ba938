using System;

/// <summary>
/// An int kept in memory only xor-ed with a random key of its own, so it can't be found and
/// changed by searching memory for the value.
/// </summary>
public class GameEngineValueSecure
{
	static readonly Random keys = new Random();

	int key;
	int hidden;

	public GameEngineValueSecure()
	{
		lock (keys)
		{
			key = keys.Next(int.MinValue, int.MaxValue);
		}
		hidden = key;
	}

	public int Value
	{
		get { return hidden ^ key; }
		set { hidden = value ^ key; }
	}
}
