/// <summary>
/// Byte target groups for messages: others, all, or the master client.
/// </summary>
public enum ReceiverGroup : byte
{
    Others,
    All,
    MasterClient
}
