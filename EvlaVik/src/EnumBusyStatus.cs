/// <summary>
/// Specifies the free/busy status shown in the calendar for this item.
/// </summary>
public enum EnumBusyStatus
{
    /// <summary>
    /// Free
    /// </summary>
    BusyStatus_Free = 0,
    /// <summary>
    /// Tentative
    /// </summary>
    BusyStatus_Tentative = 1,
    /// <summary>
    /// Busy or In Meeting
    /// </summary>
    BusyStatus_Busy = 2,
    /// <summary>
    /// Out of Office
    /// </summary>
    BusyStatus_OutOfOffice = 3
}
