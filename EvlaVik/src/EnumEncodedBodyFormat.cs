/// <summary>
/// Specifies the original format type of the message with encoded text on WMessageEncoded object.
/// </summary>
public enum EnumEncodedBodyFormat
{
    /// <summary>
    /// Unknown/Error detecting message encoded format.
    /// </summary>
    BodyFormat_Unknown,
    /// <summary>
    /// Encoded message is a plain text message.<br/>
    /// Raw Headers+Downloaded message text.
    /// </summary>
    BodyFormat_PlainText,
    /// <summary>
    /// Encoded message is an HTML message.
    /// </summary>
    BodyFormat_HTML,
    /// <summary>
    /// Encoded message is an RTF message.
    /// </summary>
    BodyFormat_RTF
}
