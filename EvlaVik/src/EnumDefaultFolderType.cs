/// <summary>
/// Specifies the default folders that are available locally in each diferent DefaultStore.
/// </summary>
public enum EnumDefaultFolderType
{
    /// <summary>
    /// Deleted Items folder.
    /// </summary>
    FolderType_DeletedItems = 3,
    /// <summary>
    /// Outbox folder.
    /// </summary>
    FolderType_Outbox = 4,
    /// <summary>
    /// Sent Items folder.
    /// </summary>
    FolderType_SentMail = 5,
    /// <summary>
    /// Inbox folder.
    /// </summary>
    FolderType_Inbox = 6,
    /// <summary>
    /// Calendar folder.
    /// </summary>
    FolderType_Calendar = 9,
    /// <summary>
    /// Contacts folder.
    /// </summary>
    FolderType_Contacts = 10,
    /// <summary>
    /// Journal folder.
    /// </summary>
    FolderType_Journal = 11,
    /// <summary>
    /// Notes folder.
    /// </summary>
    FolderType_Notes = 12,
    /// <summary>
    /// Tasks folder.
    /// </summary>
    FolderType_Tasks = 13,
    /// <summary>
    /// Drafts folder.
    /// </summary>
    FolderType_Drafts = 16,
    /// <summary>
    /// Returns a Folder object that represents the All Public Folders folder for the selected store.
    /// </summary>
    FolderType_PublicFoldersAllPublicFolders = 18,
    /// <summary>
    /// Conflicts folder.
    /// </summary>
    FolderType_Conflicts = 19,
    /// <summary>
    /// Sync Issues folder.
    /// </summary>
    FolderType_SyncIssues = 20,
    /// <summary>
    /// Local Failures folder.
    /// </summary>
    FolderType_LocalFailures = 21,
    /// <summary>
    /// Server Failures folder.
    /// </summary>
    FolderType_ServerFailures = 22,
    /// <summary>
    /// Returns a Folder object that represents the Junk E-mail folder for the selected store.
    /// </summary>
    FolderType_Junk = 23
}
