public enum TriggerOmitType
{
    Touch,
    Release,
    TimeOnly,
    /// <summary>
    /// Update has no case for None, so the hint is never dismissed.
    /// </summary>
    None
}
