/// <summary>
/// A group of events in the title data, shown under one name.
/// </summary>
public class GameEnginePlayerAccountTitleDataEventCollection
{
	public string Name;
	public string Info;
}
