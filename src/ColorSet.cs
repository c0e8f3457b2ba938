using System;
using UnityEngine;

/// <summary>
/// One colour theme: the foreground colour painted on the bike, the track and the menus, and the
/// background colour behind them.
/// </summary>
[Serializable]
public class ColorSet
{
	public string name;
	public Color colorFore;
	public Color colorBack;

	public ColorSet()
	{
	}

	public ColorSet(string name_, Color colorFore_, Color colorBack_)
	{
		name = name_;
		colorFore = colorFore_;
		colorBack = colorBack_;
	}
}
