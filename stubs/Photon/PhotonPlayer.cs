// Stand-in for Photon PUN Classic: PhotonPlayer, one player (actor) of a room, with its custom properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public Hashtable CustomProperties { get; private set; }

	public PhotonPlayer(int actorID, string nickName)
	{
		ID = actorID;
		NickName = nickName;
		CustomProperties = new Hashtable();
	}

	// Merges the given properties into the player's; a null value removes the key.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		foreach (KeyValuePair<object, object> property in propertiesToSet)
		{
			if (property.Value == null)
			{
				CustomProperties.Remove(property.Key);
			}
			else
			{
				CustomProperties[property.Key] = property.Value;
			}
		}
	}

	public override string ToString()
	{
		return "#" + ID + " '" + NickName + "'";
	}
}
