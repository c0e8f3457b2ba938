/// <summary>
/// Three upgrade kinds: Accel, Speed and Brake, valued 0 to 2.
/// </summary>
public enum UpgradeType
{
    Accel,
    Speed,
    Brake
}
