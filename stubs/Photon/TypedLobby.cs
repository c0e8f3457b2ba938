// Stand-in for Photon PUN Classic: TypedLobby, a lobby by name.
public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();

	public string Name;

	public TypedLobby()
	{
		Name = string.Empty;
	}
}
