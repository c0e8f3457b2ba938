/*
 * Menu whose SetChallengeRequest returns true for any request without reading it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuChallengeRequest : Menu
{
	public bool SetChallengeRequest(GameEngineChallengeRequest request)
	{
		return true;
	}

}
