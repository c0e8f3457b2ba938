/*
 * Turns the protected Raise hooks inherited from GameEnginePlayerAccountPlayFab into static
 * events, so screens can subscribe without holding a reference to the account. Each override calls
 * its event only when the event has subscribers, so raising one that has none does nothing.
 */
using System;

/// <summary>
/// The account with the events that the game's screens listen to, reached as
/// GameEnginePlayerAccount&lt;PlayerAccount&gt;.onX. The account itself is GameEnginePlayerAccountPlayFab.
/// </summary>
public class GameEnginePlayerAccount<T> : GameEnginePlayerAccountPlayFab where T : GameEnginePlayerAccountPlayFab
{
	/// <summary>
	/// These events are static in a generic class, so each type argument T has its own set of
	/// events, shared by every instance that uses that T.
	/// </summary>
	public static event Action onPlayerLogin;
	public static event Action<GameEnginePlayerAccountLoginResult> onPlayerLoginWithResult;
	public static event Action onReLoginRequired;
	public static event Action onAccountInfoUpdated;
	public static event Action onVirtualCurrencyChanged;
	public static event Action onInventoryUpdated;
	public static event Action<GameEngineOfferItem> onOfferChanged;
	public static event Action<int> onPredefinedOfferChanged;

	protected override void RaisePlayerLogin()
	{
		if (onPlayerLogin != null)
		{
			onPlayerLogin();
		}
	}

	protected override void RaisePlayerLoginWithResult(GameEnginePlayerAccountLoginResult result)
	{
		if (onPlayerLoginWithResult != null)
		{
			onPlayerLoginWithResult(result);
		}
	}

	protected override void RaiseReLoginRequired()
	{
		if (onReLoginRequired != null)
		{
			onReLoginRequired();
		}
	}

	protected override void RaiseAccountInfoUpdated()
	{
		if (onAccountInfoUpdated != null)
		{
			onAccountInfoUpdated();
		}
	}

	protected override void RaiseVirtualCurrencyChanged()
	{
		if (onVirtualCurrencyChanged != null)
		{
			onVirtualCurrencyChanged();
		}
	}

	protected override void RaiseInventoryUpdated()
	{
		if (onInventoryUpdated != null)
		{
			onInventoryUpdated();
		}
	}

	protected override void RaiseOfferChanged(GameEngineOfferItem offer)
	{
		if (onOfferChanged != null)
		{
			onOfferChanged(offer);
		}
	}
}
