/*
 * Offer popup that keeps the base class behavior unchanged.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;


public class MenuOfferPopup : GameEngineMenuOfferPopup
{
	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
	}
}
