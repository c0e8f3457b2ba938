/*
 * Shows one account notification as a popup and carries out its action. ShowNotification fills in
 * the texts, picks an image from the item, a named sprite or a texture, plays a named sound and
 * hides any empty parts. Where the header or message is missing, it collapses the layout padding
 * on that side. The back and action buttons both end by marking the notification complete and
 * popping the menu, and PerformAction dispatches on the action string to store, link, rewarded
 * video, login or Facebook flows.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// Pairs a name that notifications refer to with a sprite assigned in the inspector.
/// </summary>
[System.Serializable]
public class MenuTitleNewsImages
{
	public string name;
	public Sprite sprite;
}

/// <summary>
/// Pairs a name that notifications refer to with an audio clip assigned in the inspector.
/// </summary>
[System.Serializable]
public class MenuTitleNewsSounds
{
	public string name;
	public AudioClip audioClip;
}

public class MenuNotificationPopup : Menu
{ 
	public Text labelAction;
	public Text labelTopHeader;
	public Text labelHeader;
	public Text labelDescription;

	public List<MenuTitleNewsImages> images;
	public List<MenuTitleNewsSounds> sounds;

	public Image image;

	public GameEnginePlayerAccountNotification notification;

	public RectTransform panelActionDesc;
	public Text labelActionDesc;
	public Image imageActionDescCoins;
	public Image imageActionDescCash;
	public Image imageActionDescStrikeThrough;
	public RectTransform panelBundle;
	public Text labelBundle;
	public Image imageBundleCoins;
	public Image imageBundleCash;
	
	public VerticalLayoutGroup layoutContent;
	/// <summary>
	/// Copy of the designed padding, used to restore the top and bottom values after an earlier
	/// notification zeroed them.
	/// </summary>
	RectOffset layoutContentRectOffset;

	public RectTransform panelBack;
	public RectTransform panelAction;

	public override void Awake()
	{
		base.Awake();

		// A new RectOffset is built because the padding is edited in place later, so holding the
		// same reference would lose the original values.
		var padding = layoutContent.padding;
		layoutContentRectOffset = new RectOffset(padding.left, padding.right, padding.top, padding.bottom);
	}

	public void ShowNotification(GameEnginePlayerAccountNotification notification_)
	{
		notification = notification_;
		// The notification counts as read as soon as it is shown.
		notification.MarkRead();

		// Price and bundle elements are reset to hidden for every notification.
		panelBundle.gameObject.SetActive(false);
		panelActionDesc.gameObject.SetActive(false);
		imageActionDescStrikeThrough.gameObject.SetActive(false);
		imageActionDescCash.gameObject.SetActive(false);
		imageActionDescCoins.gameObject.SetActive(false);


		labelTopHeader.text = "NOTIFICATION";
		if (!string.IsNullOrEmpty(notification.TopHeader))
			labelTopHeader.text = notification.TopHeader;

		labelHeader.text = notification.Title;
		// An empty title hides the header and zeroes the top padding; a later notification that
		// has a title restores the saved value.
		if (string.IsNullOrEmpty(labelHeader.text))
		{
			labelHeader.gameObject.SetActive(false);
			layoutContent.padding.top = 0;
		}
		else
		{
			labelHeader.gameObject.SetActive(true);
			layoutContent.padding.top = layoutContentRectOffset.top;
		}
			


		labelDescription.text = notification.Message;
		// An empty message likewise hides the description and zeroes the bottom padding.
		if (string.IsNullOrEmpty(labelDescription.text))
		{
			labelDescription.gameObject.SetActive(false);
			layoutContent.padding.bottom = 0;
		}
		else
		{
			labelDescription.gameObject.SetActive(true);
			layoutContent.padding.bottom = layoutContentRectOffset.bottom;
		}
			

		labelAction.text = notification.ActionLabel;



		// Image sources are applied in order, each overwriting the last: the item sprite, then a
		// matching named sprite, then the texture, so the texture wins when it is present.
		image.gameObject.SetActive(false);

		if (notification.ItemDefinition != null)
		{
			image.sprite = notification.ItemDefinition.itemSprite;
			image.gameObject.SetActive(true);
		}

		if (!string.IsNullOrEmpty(notification.Image))
		{
			foreach (var titleNewsImage in images)
			{
				if (titleNewsImage.name == notification.Image)
				{
					image.sprite = titleNewsImage.sprite;
					image.gameObject.SetActive(true);
					break;
				}
			}
		}

		if (notification.texture != null)
		{
			// Creation errors are swallowed; the image then keeps whatever sprite an earlier step
			// set and is shown only if that sprite is non-null.
			try
			{
				var tex = notification.texture;
				image.sprite = Sprite.Create(notification.texture, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			catch (Exception) { }

			if (image.sprite != null)
				image.gameObject.SetActive(true);
		}


		if (!string.IsNullOrEmpty(notification.Sound))
		{
			// Only the first sound entry with a matching name is played.
			foreach (var titleNewsSound in sounds)
			{
				if (titleNewsSound.name == notification.Sound)
				{
					GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(titleNewsSound.audioClip);
					break;
				}
			}
		}

		// Both panels are activated first, since an earlier notification may have hidden them. The
		// action panel is then hidden for an empty label, and the back panel when HideBack is set.
		panelBack.gameObject.SetActive(true);
		panelAction.gameObject.SetActive(true);
		if (string.IsNullOrEmpty(labelAction.text))
			panelAction.gameObject.SetActive(false);

		if (notification.HideBack)
			panelBack.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows a struck-through price with a coins icon for CN, a cash icon for CA, and no icon for
	/// any other currency code.
	/// </summary>
	void ShowOldPrice(string price, string currency)
	{
		panelActionDesc.gameObject.SetActive(true);
		labelActionDesc.text = price;
		if (currency == "CN")
			imageActionDescCoins.gameObject.SetActive(true);
		else if (currency == "CA")
			imageActionDescCash.gameObject.SetActive(true);
		imageActionDescStrikeThrough.gameObject.SetActive(true);
	}

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
	}
	public override void OnMenuOpened()
	{
		base.OnMenuOpened();
	}

	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();

		// Integer Range excludes 100, so only the values 0 and 1 out of 100 trigger back: a 2
		// percent chance per autoplay update.
		if (UnityEngine.Random.Range(0, 100) < 2)
		{
			OnBackClicked();
		}

	}

	public override void OnMenuClosed()
	{
		base.OnMenuClosed();

	}

	/// <summary>
	/// Back on a reward notification performs its action instead of dismissing it. Otherwise the
	/// header animation runs when an active object tagged MenuHeader with a MenuHeader component
	/// exists, and the notification is marked complete with false before popping.
	/// </summary>
	public void OnBackClicked()
	{

		if (notification.Type == GameEnginePlayerAccountNotification.NotificationType.Reward)
		{
			PerformAction();
			return;
		}

		if (notification.CanShowInMessageCenter())
		{
			var menuHeaderGO = GameObject.FindGameObjectWithTag("MenuHeader");
			if (menuHeaderGO != null && menuHeaderGO.activeSelf)
			{
				var menuHeader = menuHeaderGO.GetComponent<MenuHeader>();

				if (menuHeader != null)
				{
					menuHeader.AnimateAddMessageCenter();
				}
			}
		}


		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		notification.MarkComplete(false);
		menuManager.PopMenu();
	}

	public void PerformAction()
	{

		// The currency change is reported only when both the reward currency and the analytics
		// name are non-empty.
		if (!string.IsNullOrEmpty(notification.RewardCurrency) && !string.IsNullOrEmpty(notification.AnalyticsName))
		{
			GameEngineSingleton<GameEngineAnalytics>.Instance.VirtualCurrencyChanged(notification.RewardCurrencyValue, notification.RewardCurrency, null,
				notification.Type.ToString(), notification.AnalyticsName);
		}


		// The three store actions share one path: pop with true, then mark the notification
		// complete.
		if (notification.Action == "StoreCoin")
		{
			menuManager.PopMenu(true);
			notification.MarkComplete(true);
		}
		else if (notification.Action == "StoreCash")
		{
			menuManager.PopMenu(true);
			notification.MarkComplete(true);
		}
		else if (notification.Action == "StoreItems")
		{
			menuManager.PopMenu(true);
			notification.MarkComplete(true);
		}
		else if (notification.Action == "OpenURL")
		{
			Application.OpenURL(GameEngineSingleton<GameEngine>.Instance.MakeAffiliateLink(notification.ActionParam));

			menuManager.PopMenu(false);
			notification.MarkComplete(true);
		}
		else if (notification.Action == "WatchVideo")
		{
			// When ShowRewardedVideo returns false, the popup closes and the notification is
			// marked complete with false. Otherwise the delegate passed in does the pop and
			// completion later.
			if (!GameEngineSingleton<GameEngineAds>.Instance.ShowRewardedVideo(
				delegate
				{
					menuManager.PopMenu(true);
					notification.MarkComplete(true);

					// A store item with a purchase price of 0 and no reward item is bought through
					// PurchaseItem, and the spinner is hidden on both success and error.
					if (notification.RewardItem == null && notification.StoreItem != null && notification.StoreItem.prices.purchasePrice == 0)
					{
						ShowPurchasingSpinner();

						GameEngineSingleton<PlayerAccount>.Instance.PurchaseItem(notification.StoreItem,
							delegate (GameEnginePurchaseItemResult result)
							{
								HideSpinner();
							},
							delegate (GameEnginePlayerAccountErrorPurchase error)
							{
								HideSpinner();
							});
					}


				}))
			{
				menuManager.PopMenu(true);
				notification.MarkComplete(false);
			}
		}
		else if (notification.Action == "LoginUser")
		{
			menuManager.PopMenu(true);
			menuManager.PushMenu(menuManager.menuLoginZendator);
			notification.MarkComplete(true);
		}
		else if (notification.Action == "LinkToFacebook")
		{
			menuManager.PopMenu(true);
			// The login menu, with a callback that starts Facebook login, is pushed only when the
			// SDK is supported; the notification is completed either way.
			if (GameEngine.buildConfiguration.isFacebookSDKSupported)
			{
				menuManager.PushMenu(menuManager.menuLoginZendator, null, delegate { menuManager.menuLoginZendator.OnLoginFacebook(); }, null, delegate { });
			}
			notification.MarkComplete(true);
		}
		else
		{
			// Any other action string is completed first and then popped with false.
			notification.MarkComplete(true);

			menuManager.PopMenu(false);
		}

	}


	public void OnActionClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		PerformAction();
	}

}
