/// <summary>
/// Specifies the method Outlook will use to detect body format. Used only if there is no native body, such as Object Model created messages.
/// </summary>
public enum EnumBodySource
{
    /// <summary>
    /// Automatic detection of body format from Text. WMailItem Body property can be set from simple or HTML text.
    /// </summary>
    BodySourceFrom_AUTO = -1,
    /// <summary>
    /// Outlook Item Body property can be set from simple text. HTML and RTF formatted contents are not assigned when reply, reading or retrieving messages. A WMailItem object is created with text format.
    /// </summary>
    BodySourceFrom_PlainText = 1,
    /// <summary>
    /// Equivalent to BodySourceFrom_AUTO for Text property, but HTML is always assumed as message source, and will be returned in HTMLBody. WMailItem will have its Body auto converted from HTML to simple text.
    /// </summary>
    BodySourceFrom_HTML = 2,
    /// <summary>
    /// Equivalent to BodySourceFrom_AUTO for Text but RTF is always assumed as message source.
    /// </summary>
    BodySourceFrom_RTF = 3
}
