/// <summary>
/// Specifies the Follow Up Flag to be applied to item when sent.
/// </summary>
public enum EnumFlagStatus
{
    /// <summary>
    /// This indicates the item is not flagged for Follow Up.
    /// </summary>
    FlagStatus_NoFlag = 0,
    /// <summary>
    /// This indicates the item has been marked complete for Follow Up.
    /// </summary>
    FlagStatus_FlagComplete = 1,
    /// <summary>
    /// This indicates a Flagged for Follow Up Item.
    /// </summary>
    FlagStatus_FlagMarked = 2
}
