/*
 * Out-of-coins popup that adds nothing to the base class behavior.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;


public class MenuOutOfCoinsPopup : GameEngineOutOfCoinsPopup
{
	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
	}
}
