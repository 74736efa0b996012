/// <summary>
/// Specifies the source format of the message being imported. This enumeration is to be used internally by the OOM only.
/// </summary>
public enum EnumImportType
{
    /// <summary>
    /// RFC822 format is being imported.
    /// </summary>
    ImportType_RFC822 = 1024
}
