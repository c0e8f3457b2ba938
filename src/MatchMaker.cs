/*
 * Works through the title data's match-making rules in order, one rule per Iterate call. "Find"
 * rules search for rooms within a rank window around the player; "Host" rules open a room that
 * Update closes after the rule's Time. When no rules remain, it creates a room and ignores further
 * Iterate calls. Start must be called first to load the rules.
 */
using UnityEngine;

public class MatchMaker {
	PlayerAccountTitleDataMatchMaker matchMaker;

	PlayerAccountTitleDataMatchMakerRule currentRule;
	int currentRuleIndex;

	bool hostingRoom;

	public MatchMaker() {
		matchMaker = null;
		Reset();
	}

	public void Reset() {
		currentRule = null;
		currentRuleIndex = -1;
		hostingRoom = false;
	}


	public void Start() {
		matchMaker = GameEngineSingleton<PlayerAccount>.Instance.titleData.MatchMaker;
		Reset ();
		Iterate ();
	}

	public int GetPlayerBalance() {
		return 1;
	}

	PlayerAccountTitleDataMatchMakerRule GetNextRule() {
		int rank = GameEngineSingleton<GameProfile>.Instance.rankDefinition.xpToRank (GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp) + GetPlayerBalance ();

		while (true) {
			// Each call advances one rule; once past the last rule it returns null.
			currentRuleIndex += 1;
			if (currentRuleIndex >= matchMaker.Rules.Count) {
				currentRule = null;
				return null;
			}
			currentRule = matchMaker.Rules [currentRuleIndex];
			return currentRule;
		}
	}

	public void Iterate() {
		if (hostingRoom) {
			return;
		}

		PlayerAccountTitleDataMatchMakerRule nextRule = GetNextRule ();
		if (nextRule == null) {
			// Setting this flag makes every later Iterate return immediately.
			hostingRoom = true;
			GameEngineSingleton<NetworkManager>.Instance.CreateRoom ();
			return;
		}

		switch (nextRule.Type) {
		case "Find":
			int rank = GameEngineSingleton<GameProfile>.Instance.rankDefinition.xpToRank (GameEngineSingleton<PlayerAccount>.Instance.userProfile.xp) + GetPlayerBalance ();
			// For rank 5 and Range [-2, 3], this searches ranks 3 to 8, with the lower bound
			// clamped at 0.
			int lowerRank = Mathf.Max (0, rank + nextRule.Range [0]);
			int upperRank = rank + nextRule.Range [1];
			GameEngineSingleton<NetworkManager>.Instance.FindRoom (lowerRank, upperRank);
			break;
		case "Host":
			currentRule.hostingTime = 0;
			currentRule.isHosting = true;
			GameEngineSingleton<NetworkManager>.Instance.CreateRoom ();
			break;
		}
	}

	public void Update() {
		if (currentRule == null)
			return;
		if (!currentRule.isHosting)
			return;
		if (GameEngineSingleton<NetworkManager>.Instance.localPlayer == null)
			return;
		// Hosting time only accumulates while a local player exists.
		currentRule.hostingTime += Time.deltaTime;
		if (currentRule.hostingTime > currentRule.Time && GameEngineSingleton<NetworkManager>.Instance.localPlayer != null) {
			currentRule.isHosting = false;
			GameEngineSingleton<NetworkManager>.Instance.LeaveRoom ();
		}
	}
}
