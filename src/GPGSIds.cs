/// <summary>
/// Holds ten achievement identifier strings as constants, one per rank name from rookie upward, so
/// call sites refer to a named field instead of repeating literal text.
/// </summary>
public static class GPGSIds
{
    public const string achievement_proficient = "ACHIEVEMENT_ID_PROFICIENT";
    public const string achievement_advanced = "ACHIEVEMENT_ID_ADVANCED";
    public const string achievement_experienced = "ACHIEVEMENT_ID_EXPERIENCED";
    public const string achievement_expert = "ACHIEVEMENT_ID_EXPERT";
    public const string achievement_skilled = "ACHIEVEMENT_ID_SKILLED";
    public const string achievement_talented = "ACHIEVEMENT_ID_TALENTED";
    public const string achievement_seasoned = "ACHIEVEMENT_ID_SEASONED";
    public const string achievement_senior = "ACHIEVEMENT_ID_SENIOR";
    public const string achievement_intermediate = "ACHIEVEMENT_ID_INTERMEDIATE";
    public const string achievement_rookie = "ACHIEVEMENT_ID_ROOKIE";
}
