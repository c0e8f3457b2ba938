/*
 * Holds the outcome of one two-player match. The constructor stores both scores, decides win and
 * draw from the reason, and copies names, ranks, countries and pictures from the two players. When
 * a player is missing, it falls back to the local account or to placeholders.
 */
using UnityEngine;

public class MultiplayerResult {

	public enum Reason {
		MatchEnd,
		Simulate,
		GiveUpLocal,
		GiveUpOpponent,
		PreWinLocal,
		PreWinOpponent,
		TimeOverLocal,
		TimeOverOpponent,
		ShootOut
	}

	public string name;
	public string opponentName;
	public string opponentCountry;
	public string opponentPlayerID;
	public int rank;
	public int opponentRank;
	public string country;
	public GameEngineValueSecure score;
	public GameEngineValueSecure opponentScore;
	public bool win;
	public bool draw;
	public Sprite profileImage;
	public Sprite opponentProfileImage;
	public string opponentAvatarURL;
	public bool resultHandled;
	public bool refundableDisconnect;
	public Reason reason;
	public bool xpLoss;
	public MultiplayerResult(Reason reason_, NetworkPlayer localPlayer, NetworkPlayer opponentPlayer, int scoreLocal, int scoreOpponent, bool loseXp = false) {

		// Scores are held in GameEngineValueSecure wrappers and set through Value.
		score = new GameEngineValueSecure();
		opponentScore = new GameEngineValueSecure();

		reason = reason_;
		profileImage = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userProfilePicture;
		// Default picture for the opponent, replaced below when an opponent player exists.
		opponentProfileImage = GameEngineSingleton<PlayerAccount>.Instance.userDefaultProfilePicture;
		score.Value = scoreLocal;
		opponentScore.Value = scoreOpponent;
		xpLoss = loseXp;

		// Pre-win, give-up and time-over reasons fix the outcome regardless of scores. ShootOut
		// and all other reasons compare scores: equal is a draw, and otherwise the local side wins
		// with the lower score, so 3 against 5 is a win.
		switch (reason) {
		case MultiplayerResult.Reason.ShootOut:
			draw = (score.Value == opponentScore.Value);
			win = ((draw == false) && (score.Value < opponentScore.Value));
			break;
		case MultiplayerResult.Reason.PreWinLocal:
			win = true;
			draw = false;
			break;
		case MultiplayerResult.Reason.PreWinOpponent:
			win = false;
			draw = false;
			break;
		case MultiplayerResult.Reason.GiveUpOpponent:
			win = true;
			draw = false;
			break;
		case MultiplayerResult.Reason.GiveUpLocal:
			win = false;
			draw = false;
			break;
		case MultiplayerResult.Reason.TimeOverLocal:
			win = false;
			draw = false;
			break;
		case MultiplayerResult.Reason.TimeOverOpponent:
			win = true;
			draw = false;
			break;
		default:
			draw = (score.Value == opponentScore.Value);
			win = ((draw == false) && (score.Value < opponentScore.Value));
			break;
		}

		if (localPlayer != null) {
			name = localPlayer.name;
			rank = localPlayer.rank;
			country = localPlayer.location;
		} else {
			name = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userDisplayName;
			rank = GameEngineSingleton<GameProfile>.Instance.rankDefinition.GetRankInfo(GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp).rank;
			country = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userCountryCode;
			if (reason_ != MultiplayerResult.Reason.Simulate) {
				Debug.LogError("MultiplayerResult with no local player and no simulation!");
			}
		}

		if (opponentPlayer != null) {
			opponentName = opponentPlayer.name;
			opponentRank = opponentPlayer.rank;
			opponentProfileImage = opponentPlayer.spriteProfilePicture;
			opponentAvatarURL = opponentPlayer.avatarURL;
			opponentCountry = opponentPlayer.location;
			opponentPlayerID = opponentPlayer.playFabId;
		} else {
			// Placeholder opponent with a random rank from 1 to 149, since the integer upper bound
			// is exclusive; the avatar URL and player ID stay null.
			opponentName = "Other player";
			opponentRank = UnityEngine.Random.Range(1, 150);
			opponentCountry = null;
			if (reason_ != MultiplayerResult.Reason.Simulate) {
				Debug.LogError("MultiplayerResult with no local player and no simulation!");
			}
		}
	}

	public void InitCommon () {
	}
}
