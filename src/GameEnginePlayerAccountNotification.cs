using System;
using UnityEngine;

/// <summary>
/// A message to the player from the title data (for everyone) or the account's read-only data (for
/// this player): shown as a popup and/or in the message center, with an optional action and reward.
/// Whether it was read or completed is kept in the account's user data.
/// </summary>
public class GameEnginePlayerAccountNotification
{
	public enum NotificationType
	{
		News,
		Reward,
		Offer,
		Update,
		Message
	}

	public string Id;
	public NotificationType Type;

	public string TopHeader;
	public string Title;
	public string Message;
	public string MessageCenterHeader;
	public string MessageCenterTitle;
	public string MessageCenterText;

	public string Action;
	public string ActionParam;
	public string ActionLabel;

	public string Image;
	public string ImageURL;
	public string Sound;
	public bool HideBack;

	public string RewardCurrency;
	public int RewardCurrencyValue;
	public string RewardItemID;
	public string StoreItemID;
	public string ItemID;
	public string AnalyticsName;

	public bool Popup = true;
	public bool ShowInMessageCenter = true;
	public DateTime? StartTime;
	public DateTime? EndTime;

	public Texture2D texture;

	public bool read;
	public bool completed;
	public bool actionDone;

	public GameEngineItemDefinition ItemDefinition
	{
		get { return FindItem(ItemID); }
	}

	public GameEngineItemDefinition RewardItem
	{
		get { return FindItem(RewardItemID); }
	}

	public GameEngineItemDefinition StoreItem
	{
		get { return FindItem(StoreItemID); }
	}

	static GameEngineItemDefinition FindItem(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		return GameEngineSingleton<Items>.Instance.GetItemDefinitionByID(id);
	}

	public bool IsActive()
	{
		DateTime now = DateTime.UtcNow;
		if (StartTime.HasValue && now < StartTime.Value)
		{
			return false;
		}
		if (EndTime.HasValue && now >= EndTime.Value)
		{
			return false;
		}
		return true;
	}

	public bool IsRead()
	{
		return read;
	}

	/// <summary>
	/// Waiting to pop up: a popup notification in its time window that was neither read nor
	/// completed.
	/// </summary>
	public bool IsPending()
	{
		return Popup && !read && !completed && IsActive();
	}

	/// <summary>
	/// A reward stays out of the message center once it was collected.
	/// </summary>
	public bool CanShowInMessageCenter()
	{
		if (!ShowInMessageCenter || !IsActive())
		{
			return false;
		}
		return !(Type == NotificationType.Reward && actionDone);
	}

	public void MarkRead()
	{
		if (!read)
		{
			read = true;
			GameEngineSingleton<GameEnginePlayerAccountPlayFab>.Instance.SaveNotificationState(this);
		}
	}

	/// <summary>
	/// Done with the notification; actionDone tells that its action ran, which collects a reward
	/// once.
	/// </summary>
	public void MarkComplete(bool _actionDone)
	{
		bool collect = _actionDone && !actionDone;
		read = true;
		completed = true;
		if (_actionDone)
		{
			actionDone = true;
		}
		GameEngineSingleton<GameEnginePlayerAccountPlayFab>.Instance.SaveNotificationState(this);
		if (collect)
		{
			GameEngineSingleton<GameEnginePlayerAccountPlayFab>.Instance.CollectNotificationReward(this);
		}
	}
}
