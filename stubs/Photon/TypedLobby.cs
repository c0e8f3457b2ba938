// Stand-in for Photon PUN Classic: TypedLobby, a lobby by name and type.
public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();

	public string Name;
	public LobbyType Type;

	public TypedLobby()
	{
		Name = string.Empty;
		Type = LobbyType.Default;
	}
}
