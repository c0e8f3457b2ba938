using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named input buttons, such as "UIScrollUp", held by a remote or gamepad. The input source
/// reports presses through SetButton; a button nobody pressed reads as released.
/// </summary>
public class GameEngineInput : GameEngineSingleton<GameEngineInput>
{
	HashSet<string> heldButtons = new HashSet<string>();

	public void SetButton(string name, bool held)
	{
		if (held)
		{
			heldButtons.Add(name);
		}
		else
		{
			heldButtons.Remove(name);
		}
	}

	/// <summary>
	/// True while the named button is held.
	/// </summary>
	public bool GetButton(string name)
	{
		return name != null && heldButtons.Contains(name);
	}
}
