/// <summary>
/// Specifies the method used to expose attachment data.
/// </summary>
public enum EnumAttachmentMethod
{
    /// <summary>
    /// Attachment contents are available if whole message bodies are available.
    /// </summary>
    AttachmentMethod_ByValue = 0x1,
    /// <summary>
    /// Contents are available through attachment object properties.
    /// </summary>
    AttachmentMethod_ByReference = 0x4,
    /// <summary>
    /// Contents are available as an embedded message.<br/>
    /// Setting this value only specifies that an attachment contains an embedded message. You need to use AttachmentType to specify the message information.
    /// </summary>
    AttachmentMethod_Embedded = 0x5,
    /// <summary>
    /// Contents are available as an embedded object.<br/>
    /// Setting this value only specifies that an attachment is an OLE object. You need to use AttachmentType to specify the object information.
    /// </summary>
    AttachmentMethod_OLE = 0x6
}
