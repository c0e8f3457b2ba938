using System;
using UnityEngine;

/// <summary>
/// A timed offer: the item it sells and its button art. The title data switches it on with an end
/// time; it can be taken while running and the item is not owned yet.
/// </summary>
[Serializable]
public class GameEngineOfferItem
{
	public string offerID;
	public GameEngineItemDefinition item;
	public Sprite spriteButtonImage;
	public bool hideButtonTimer;
	public GameEngineOfferRectTimeLabel rectTimeLabel = new GameEngineOfferRectTimeLabel();

	[NonSerialized]
	public DateTime? expireTime;

	/// <summary>
	/// True while the offer has an end time still ahead; the time left reads "1d 02:03:04" or
	/// "02:03:04".
	/// </summary>
	public bool ExpireTimeLeft(out string timeString)
	{
		timeString = string.Empty;
		if (!expireTime.HasValue)
		{
			return false;
		}
		TimeSpan left = expireTime.Value - DateTime.UtcNow;
		if (left <= TimeSpan.Zero)
		{
			return false;
		}
		string clock = string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
		timeString = left.Days > 0 ? left.Days + "d " + clock : clock;
		return true;
	}

	public bool IsExpired()
	{
		return expireTime.HasValue && expireTime.Value <= DateTime.UtcNow;
	}

	public bool IsEgliable()
	{
		if (IsExpired())
		{
			return false;
		}
		if (item == null)
		{
			return true;
		}
		return item.CanPurchaseItem() && !GameEngineSingleton<GameEnginePlayerAccountPlayFab>.Instance.OwnsItem(item);
	}
}
