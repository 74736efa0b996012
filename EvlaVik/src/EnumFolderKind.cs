/// <summary>
/// Specifies the kind of a folder.
/// </summary>
public enum EnumFolderKind
{
    /// <summary>
    /// Root folder for the account.
    /// </summary>
    FolderKind_Root,
    /// <summary>
    /// Generic folder: No specific standard function. Usually contains only e-mail messages.
    /// </summary>
    FolderKind_Generic,
    /// <summary>
    /// Dynamic Virtual Folders. When using Windows 7 PCs, you can also have these dynamic folders that can show you batches of information according to a criteria, such as folders for Unread messages, Follow Ups, Last seven Days etc.
    /// </summary>
    FolderKind_Search
}
