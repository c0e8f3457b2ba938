/// <summary>
/// A purchase that went through.
/// </summary>
public class GameEnginePurchaseItemResult
{
}
