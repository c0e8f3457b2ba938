/// <summary>
/// Holds one match's evaluation plus two statistic numbers, defaulting to zero.
/// </summary>
public class MatchResult {
	public MatchResultEvaluation resultEvaluation;
	public int statisticDifference = 0;
	public int playerStatisticValue = 0;

	public MatchResult() {
	}
}
