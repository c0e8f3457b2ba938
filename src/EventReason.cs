/// <summary>
/// Five event reasons, implicitly valued 0 (Random) through 4 (Simulate).
/// </summary>
public enum EventReason
{
    Random,
    Revenge,
    Challenge,
    FreeRide,
    Simulate
}
