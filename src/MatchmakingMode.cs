/// <summary>
/// Byte matchmaking strategies: fill rooms, serial matching, or random matching.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom,
    SerialMatching,
    RandomMatching
}
