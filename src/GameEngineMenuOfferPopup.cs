using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for a timed offer: the offer's art and the time it has left. It closes itself once the
/// offer stops being available.
/// </summary>
public class GameEngineMenuOfferPopup : GameEngineMenu
{
	public GameEngineOfferItem offer;

	public Image imageOffer;
	public Text labelTimeLeft;

	/// <summary>
	/// Shows the offer, pushing the popup unless it is already open.
	/// </summary>
	public void ShowOffer(GameEngineOfferItem offer_)
	{
		offer = offer_;

		if (imageOffer != null && offer != null)
		{
			imageOffer.sprite = offer.spriteButtonImage;
		}
		UpdateTimeLeft();

		if (!IsOpen && menuManager != null)
		{
			menuManager.PushMenu(this);
		}
	}

	public override void Update()
	{
		base.Update();

		if (!IsOpen || offer == null)
		{
			return;
		}

		if (!offer.IsEgliable())
		{
			Close();
			return;
		}

		UpdateTimeLeft();
	}

	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();
		Close();
	}

	void UpdateTimeLeft()
	{
		if (labelTimeLeft == null)
		{
			return;
		}

		string timeString;
		if (offer != null && offer.ExpireTimeLeft(out timeString))
		{
			labelTimeLeft.gameObject.SetActive(true);
			labelTimeLeft.text = timeString;
		}
		else
		{
			labelTimeLeft.gameObject.SetActive(false);
		}
	}

	public void OnCloseClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		Close();
	}

	void Close()
	{
		if (IsOpen && menuManager != null && menuManager.CurrentMenu == this)
		{
			menuManager.PopMenu();
		}
	}
}
