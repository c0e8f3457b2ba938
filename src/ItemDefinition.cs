/// <summary>
/// Adds a minimum-rank rule to item purchase checks. Both overrides first defer to the base check.
/// If the custom store data has a "Rank" entry, they parse it as an integer and refuse when the
/// player's rank is below it; for example, Rank "5" blocks a rank-4 player. A non-numeric Rank
/// value makes int.Parse throw.
/// </summary>
public class ItemDefinition: GameEngineItemDefinition
{
	public int itemSortOrder;
	
	public override bool CanPurchaseItem(GameEngineStoreItemPrices prices = null)
	{
		if(base.CanPurchaseItem(prices) == false)
		{
			return false;
		}
		else
		{
			if(itemCustomStoreData != null)
			{
				if(itemCustomStoreData.ContainsKey("Rank") == true)
				{
					int itemMinRank = int.Parse((string)itemCustomStoreData["Rank"]);
					int currentRank = GameEngineSingleton<PlayerAccount>.Instance.userProfile.rank;
					
					if(currentRank < itemMinRank)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	public override bool CanPurchasableWithVirtualCurrency(GameEngineStoreItemPrices prices = null, System.Collections.Generic.List<string> virtualCurrencies = null)
	{
		if(base.CanPurchasableWithVirtualCurrency(prices, virtualCurrencies) == false)
		{
			return false;
		}
		else
		{
			if(itemCustomStoreData != null)
			{
				if(itemCustomStoreData.ContainsKey("Rank") == true)
				{
					int itemMinRank = int.Parse((string)itemCustomStoreData["Rank"]);
					int currentRank = GameEngineSingleton<PlayerAccount>.Instance.userProfile.rank;
					
					if(currentRank < itemMinRank)
					{
						return false;
					}
				}
			}
		}
		return true;
	}
}
