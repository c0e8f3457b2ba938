/// <summary>
/// Adds a Detail string to an event collection; uniqueKey joins Name and Detail with a pipe, so
/// Name "Cup" and Detail "Final" give "Cup|Final".
/// </summary>
public class EventCollection: GameEnginePlayerAccountTitleDataEventCollection
{
	public string Detail;
	
	public string uniqueKey 
	{
		get
		{
			return Name + "|" + Detail;
		}
	}
	public EventCollection()
	{
	}
}
