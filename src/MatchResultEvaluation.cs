/// <summary>
/// Match outcomes Lose, Draw, Win plus GiveUp, valued 0 to 3.
/// </summary>
public enum MatchResultEvaluation
{
    Lose,
    Draw,
    Win,
    GiveUp
}
