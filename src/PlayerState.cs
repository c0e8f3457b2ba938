/// <summary>
/// Player context: single player, local multiplayer player, or remote multiplayer player.
/// </summary>
public enum PlayerState
{
    SinglePlayer,
    MultiplayerMine,
    MultiplayerRemote
}
