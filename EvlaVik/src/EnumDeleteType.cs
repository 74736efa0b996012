/// <summary>
/// Specifies the type of item deletion to be performed.
/// </summary>
public enum EnumDeleteType
{
    /// <summary>
    /// Moves the indicated item from its current folder to the Deleted Items folder in the same message store. If the item is already in the Deleted Items folder, DeleteType_HardDelete is performed.
    /// </summary>
    DeleteType_MoveToDeletedItems,
    /// <summary>
    /// If the selected folder is an IMAP folder, copies the folder to the server trash - all other deletion types have no meaning for IMAP. This is the default deletion type.
    /// </summary>
    DeleteType_SoftDelete,
    /// <summary>
    /// Causes the item to be physically deleted.
    /// </summary>
    DeleteType_HardDelete
}
