/*
 * Shows one friend in a list: name, avatar, online-status colour and a challenge label, and plays
 * a sound when the friend becomes available. UpdateProfile requests the avatar and then refreshes
 * the status. UpdateOnlineStatus reads the chat friend's onlineStatus through IsOnline and
 * IsPlaying.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendEntry : MonoBehaviour {
	
	public Text labelName;
	public Image imageProfile;
	
	public string facebookID;
	public string playerID;
	public Button buttonRemove;
	public Button buttonViewProfile;
	public Button buttonChallenge;

	public Text labelChallenge;
	
	public Image imageOnlineStatus;
	
	public bool invited;
	public bool wasOffline;
	public bool wasPlaying;
	
	public AudioClip audioClipCameOnline;
	
	public GameEngineChatFriend chatFriend;

	public void UpdateProfile () 
	{
		if(facebookID != null)
		{
			// The sprite is applied only when a result arrives and imageProfile still exists.
			GameEnginePlayerAccount<PlayerAccount>.GetUserFacebookAvatar(facebookID, (Sprite result) =>
			{
				if(result != null)
				{
					if (imageProfile != null)
					{
						imageProfile.sprite = result;
					}
				}
			});
		}
		UpdateOnlineStatus ();
	}

	public void UpdateOnlineStatus()
	{
		bool shouldPlayCameOnline = false;
		
		// Without a status image nothing is updated, and no sound plays.
		if(imageOnlineStatus == null)
		{
			return;
		}
		
		if(chatFriend != null)
		{
			// Red is the starting colour and stays red while the friend is offline.
			imageOnlineStatus.color = Color.red;
			if(IsOnline())
			{
				if(IsPlaying())
				{
					wasPlaying = true;
					imageOnlineStatus.color = Color.yellow;
				}else
				{
					// A friend who was playing and is now online but idle triggers the sound once,
					// because wasPlaying is cleared here.
					if(wasPlaying)
					{
						wasPlaying = false;
						shouldPlayCameOnline = true;
					}
					imageOnlineStatus.color = Color.green;
				}
				
				if(labelChallenge != null)
				{
					labelChallenge.text = "CHALLENGE";
				}
				// An invited friend who has come online also triggers the sound, and clearing
				// invited stops it from playing again.
				if(invited == true)
				{
					shouldPlayCameOnline = true;
					invited = false;
				}
			}else
			{
				wasOffline = true;
				if(labelChallenge != null)
				{
					labelChallenge.text = "INVITE";	
				}
				
				// An invited friend who is still offline shows "WAITING..." instead of "INVITE".
				if(invited == true)
				{
					if(labelChallenge != null)
					{
						labelChallenge.text = "WAITING...";	
					}
				}
			}
		}
		
		if(shouldPlayCameOnline == true)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(audioClipCameOnline, true, 1f);
		}
	}
	
	public bool IsOnline()
	{
		// Any status above 0 counts as online. IsPlaying is the case where the status equals 3, so
		// a playing friend is also online.
		if(chatFriend != null)
		{
			return chatFriend.onlineStatus > 0;
		}
		return false;
	}
	
	public bool IsPlaying()
	{
		if(chatFriend != null)
		{
			return chatFriend.onlineStatus == 3;
		}
		return false;
	}
}
