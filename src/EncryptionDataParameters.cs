#pragma warning disable 1591
/// <summary>Map of key->values with data used for encryption (keys 0-2).</summary>
public static class EncryptionDataParameters
{
    /// <summary>(0) Type of encryption: EncryptionMode.</summary>
    public const byte Mode = 0;
    /// <summary>(1) Secret set by client</summary>
    public const byte Secret1 = 1;
    /// <summary>(2) Secret set by server</summary>
    public const byte Secret2 = 2;
}
#pragma warning restore 1591

/// <summary>Defines how datagram payload is encrypted, not used for UDP encryption!</summary>
/// <remarks>
/// Encrypts only payload (for now) and is intended to make it harder for third parties
/// to look into slightly protected data.
/// </remarks>
public enum EncryptionMode
{
    /// <summary>Encrypts payload with AES and a pre-shared key per room.</summary>
    /// <remarks>
    /// Pre-shared AES requires the room to be created with encryption enabled. The client
    /// will get the needed AES key in the join/create response.
    /// </remarks>
    PayloadEncryption = 0,

    /// <summary>Encryption handled by DTLS in enet-library. UDP only.</summary>
    DatagramEncryption = 10
}
