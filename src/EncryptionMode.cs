/// <summary>
/// DatagramEncryption is pinned to 10; PayloadEncryption takes the default 0.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption,
    DatagramEncryption = 10
}
