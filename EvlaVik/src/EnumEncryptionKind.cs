/// <summary>
/// Specifies the type of encryption to be used when sending E-mails out.
/// </summary>
public enum EnumEncryptionKind
{
    /// <summary>
    /// No encryption is to be used.
    /// </summary>
    EncryptionNone = 0,
    /// <summary>
    /// Messages will be sent through SSL encryption, using Port 465. This port may be changed in MAPIEnvironment object.
    /// </summary>
    EncryptionSSL = 1,
    /// <summary>
    /// Messages will be sent through TLS encryption, using default Port 25. This port may be changed in MAPIEnvironment object.
    /// </summary>
    EncryptionTLS = 2,
    /// <summary>
    /// Messages will be handled according to the port property set for sending message, and SSL or TLS will be used accordingly. The recommended SMTP Port for SSL encryption is Port 465<br/>
    /// and for TLS is Port 25.
    /// </summary>
    EncryptionAuto = 3
}
