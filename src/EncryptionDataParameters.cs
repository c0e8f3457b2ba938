/// <summary>
/// Byte keys for the mode and two secret entries of encryption data.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}
