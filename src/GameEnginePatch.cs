using UnityEngine;

/// <summary>
/// Place for fixes that must run once at start, before the menus come up. The game's own fixes
/// live in GameProfile.ApplyPatch; none are needed here.
/// </summary>
public class GameEnginePatch : GameEngineSingleton<GameEnginePatch>
{
}
