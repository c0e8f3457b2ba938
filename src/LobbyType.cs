/// <summary>
/// Byte lobby types; Default is 0, SqlLobby 2, AsyncRandomLobby 3, and none is 1.
/// </summary>
public enum LobbyType : byte
{
    Default,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}
