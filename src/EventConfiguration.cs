/// <summary>
/// Adds match settings, prize data and a rank lock to an event configuration. IsLocked returns true
/// if the base check locks it, or if LockRank is positive and above the player's current rank. A
/// LockRank of 0 never locks. uniqueKey returns UniqueID.
/// </summary>
public class EventConfiguration: GameEnginePlayerAccountTitleDataEventConfiguration
{
	public string PromotionText = string.Empty;
	public string TeamHome;
	public string TeamAway;
	
	public int Minutes;
	public int Difficulty;
	public int Fee;
	public int Prize;
	public int XP;
	
	public int LockRank;
	
	public System.Collections.Generic.List<int> Prizes;

	public string UniqueID;
	
	public override bool IsLocked ()
	{
		if(base.IsLocked() == true)
		{
			return true;
		}
		
		if(LockRank > 0)
		{
			if(LockRank > GameEngineSingleton<PlayerAccount>.Instance.userProfile.rank)
			{
				return true;
			}
		}
		return false;
	}
	
	public string uniqueKey 
	{
		get
		{
			return UniqueID;
		}
	}
	
	public EventConfiguration()
	{
	}
}
