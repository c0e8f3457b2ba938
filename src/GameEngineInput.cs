using UnityEngine;

/// <summary>
/// Named input buttons, such as "UIScrollUp", held on a remote or gamepad.
/// </summary>
public class GameEngineInput : GameEngineSingleton<GameEngineInput>
{
	/// <summary>
	/// True while the named button is held.
	/// </summary>
	public bool GetButton(string name)
	{
		return Input.GetButton(name);
	}
}
