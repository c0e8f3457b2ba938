/// <summary>
/// Byte-sized room join modes, from Default (0) to RejoinOnly (3).
/// </summary>
public enum JoinMode : byte
{
    Default,
    CreateIfNotExists,
    JoinOrRejoin,
    RejoinOnly
}
