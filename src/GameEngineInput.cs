using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named input buttons, such as "UIScrollUp", held by a remote or gamepad; a button nobody pressed
/// reads as released.
/// </summary>
public class GameEngineInput : GameEngineSingleton<GameEngineInput>
{
	HashSet<string> heldButtons = new HashSet<string>();

	/// <summary>
	/// True while the named button is held.
	/// </summary>
	public bool GetButton(string name)
	{
		return name != null && heldButtons.Contains(name);
	}
}
