/*
 * Exercises the networked parts: hosting a room and having a second player join through
 * PhotonServer, the MatchMaker's rank rules, event fees and match start/finish through
 * PlayerAccount, and spin counts that follow the SF and SP virtual currencies. Connected() logs in
 * first and only then connects NetworkManager with the account, so the chat client uses the
 * account's id. Profile builds the custom properties a remote player carries, and the joining side
 * checks them after decoding.
 */
using System;
using PlayFab.Internal;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerTests
{
	static NetworkManager Network
	{
		get { return GameEngineSingleton<NetworkManager>.Instance; }
	}

	static PlayerAccount Account
	{
		get { return GameEngineSingleton<PlayerAccount>.Instance; }
	}

	static Hashtable Profile(int rank, string playFabId)
	{
		// An 8x8 texture is encoded with TextureToString, and the opponent's decoded picture is
		// later checked to be 8 pixels wide.
		string image = GameEngineMisc.TextureToString(new Texture2D(8, 8), TextureFormat.RGB24, true, 30000);
		return new Hashtable { { "Rank", rank }, { "Location", "DE" }, { "AvatarURL", "" }, { "ProfileImage", image }, { "PlayFabId", playFabId } };
	}

	static GameRun Connected()
	{
		GameRun run = new GameRun();
		run.Do("wait 0.5");
		// The half-second wait lets the login finish first, so the account id the chat client
		// needs is available.
		Network.ConnectWithPlayerAccount();
		run.Do("wait 0.1");
		return run;
	}

	[Fact]
	public void ASecondPlayerJoiningTheHostedRoomBecomesTheOpponent()
	{
		GameRun run = Connected();
		Assert.True(Network.IsConnectedAndReady());
		Assert.Equal(Account.userProfile.userPlayerAccountID, Network.chatClient.UserId);

		Network.CreateRoom();
		run.Do("wait 0.1");
		// C0 is 0 for this new account's room; the remote room in the next scenario carries 4 for
		// a rank 4 host.
		Assert.Equal(0, PhotonNetwork.room.CustomProperties["C0"]);
		PhotonServer.JoinRemotePlayer("Rival", Profile(3, "RIVAL"));
		run.Do("wait 0.1");

		NetworkPlayer opponent = Network.opponentPlayer;
		Assert.Equal("Rival", opponent.name);
		Assert.Equal(3, opponent.rank);
		Assert.Equal("DE", opponent.location);
		Assert.Equal("RIVAL", opponent.playFabId);
		Assert.Equal(8, opponent.spriteProfilePicture.texture.width);
		// The second player fills the two places, and the room closes to further joins.
		Assert.True(Network.IsRoomActiveAndFull());
		Assert.False(PhotonNetwork.room.IsOpen);
		// The host sends the revenge room with the match properties and reads it back like the other side.
		Assert.StartsWith(Network.localPlayer.id + "_" + opponent.id + "_1_", Network.revengeRoomName);
		Assert.Equal(Account.userProfile.userAccountInfo.PlayFabId, PhotonNetwork.player.CustomProperties["PlayFabId"]);
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}

	[Fact]
	public void TheMatchMakerWalksTheTitleDataRulesAndEndsHosting()
	{
		GameRun run = Connected();
		// Listing C0 in the lobby exposes the room's rank value to lobby searches, so the rank
		// rules can match it.
		RoomOptions options = new RoomOptions { MaxPlayers = 2, CustomRoomProperties = new Hashtable { { "C0", 4 } }, CustomRoomPropertiesForLobby = new[] { "C0" } };
		PhotonServer.CreateRemoteRoom(null, options, "Far", Profile(4, "FAR"));
		MatchMaker matchMaker = new MatchMaker();

		// Rank 0 searches ranks 0 to 2 first, then hosts for 10 s.
		matchMaker.Start();
		run.Do("wait 0.1");
		Assert.Null(PhotonNetwork.room);
		matchMaker.Iterate();
		run.Do("wait 0.1");
		Assert.Equal(1, PhotonNetwork.room.PlayerCount);
		// The loop runs 60 * 10 = 600 steps for the 10 s of hosting, plus 10 spare, and stops
		// early once the room has been left.
		for (int frame = 0; frame < 60 * 10 + 10 && PhotonNetwork.room != null; frame++)
		{
			matchMaker.Update();
			EngineLoop.Step();
		}
		Assert.Null(PhotonNetwork.room);

		// Ranks 0 to 4 find the other player's room; after the last rule a room is hosted.
		matchMaker.Iterate();
		run.Do("wait 0.1");
		Assert.Equal("Far", Network.opponentPlayer.name);
		Network.LeaveRoom();
		run.Do("wait 0.1");
		// After leaving the matched room, the next iteration is past the last rule and hosts a
		// room again, with C0 listed in the lobby.
		matchMaker.Iterate();
		run.Do("wait 0.1");
		Assert.Equal(new[] { "C0" }, PhotonNetwork.room.PropertiesListedInLobby);
		Assert.Equal(1, PhotonNetwork.room.PlayerCount);
	}

	[Fact]
	public void EventsAndMatchesStartAsTheServerAnswers()
	{
		GameRun run = new GameRun();
		run.Do("wait 0.5");
		EventConfiguration configuration = new EventConfiguration();
		// The fee of 501 is above the starting balance of 500, so the insufficient callback gets
		// the fee; a fee of 200 succeeds and leaves 300.
		configuration.Fee = 501;
		string answer = null;
		Action ready = () => answer = "ready";
		Action<int> insufficient = fee => answer = "insufficient " + fee;

		Account.PrepareStartEvent(configuration, false, ready, insufficient, null);
		run.Do("wait 0.1");
		Assert.Equal("insufficient 501", answer);
		configuration.Fee = 200;
		Account.PrepareStartEvent(configuration, false, ready, insufficient, null);
		run.Do("wait 0.1");
		Assert.Equal("ready", answer);
		Assert.Equal(300, Account.GetVirtualCurrencyBalance("CN", null));

		answer = null;
		// Each stage reports through its own callback once the server answers, so the answer is
		// only read after a wait.
		Account.StartMatch(ready, insufficient, null);
		run.Do("wait 0.1");
		Assert.Equal("ready", answer);
		Account.FinishedMatch(() => answer = "finished", null);
		run.Do("wait 0.1");
		Assert.Equal("finished", answer);
	}

	[Fact]
	public void SpinsFollowTheServerAndAreFetchedAgainWhenOutOfSync()
	{
		GameRun run = new GameRun();
		run.Do("wait 0.5");
		string playFabId = Account.userProfile.userPlayerAccountID;
		int free, premium;
		// A new account can spin for free, and the free configuration is the one offered.
		Assert.True(Account.SpinCanSpin(out free, out premium));
		Assert.Same(Account.spinConfigurations.Free, Account.SpinGetSpinnable());

		// SF is the free spin currency; taking it to 0 on the server and refetching shows no spin,
		// while a video spin is still offered.
		TitleBackend.AddUserVirtualCurrency(playFabId, "SF", -1);
		Account.SpinUpdateConfigurations();
		run.Do("wait 0.1");
		Assert.False(Account.SpinCanSpin(out free, out premium));
		Assert.Null(Account.SpinGetSpinnable());
		Assert.True(Account.spinConfigurations.Free.VideoSpinAvailable);

		// Spins bought on the server are seen once the notifications are checked; premium goes first.
		TitleBackend.AddUserVirtualCurrency(playFabId, "SF", 1);
		TitleBackend.AddUserVirtualCurrency(playFabId, "SP", 1);
		// CheckNotifications refetches the balances; with both SF and SP at 1, the premium
		// configuration is picked first.
		Account.CheckNotifications();
		run.Do("wait 0.2");
		Assert.True(Account.SpinCanSpin(out free, out premium));
		Assert.Equal(1, premium);
		Assert.Same(Account.spinConfigurations.Premium, Account.SpinGetSpinnable());

		// A watched video grants a free spin when none is left.
		TitleBackend.AddUserVirtualCurrency(playFabId, "SF", -1);
		// With SF back at 0, a watched video raises it to 1 and the free configuration can spin
		// again.
		Account.SpinWatchedVideo();
		run.Do("wait 0.1");
		Assert.Equal(1, Account.GetVirtualCurrencyBalance("SF", null));
		Assert.True(Account.spinConfigurations.Free.CanSpin);
	}
}
