/// <summary>
/// Specifies the Name Resolution Method to be used for resolving message recipient addresses.
/// </summary>
public enum EnumAutoResolveMode
{
    /// <summary>
    /// Resolves name using WinInet AddressBook with hierarchic Contact files selection. This is the default resolution method.
    /// </summary>
    AutoResolve_AddressBook_With_Dialog = 0,
    /// <summary>
    /// Resolves recipients with unique matching on the WinInet Address Book. No dialog or alert is presented to the user when name cannot be resolved.
    /// </summary>
    AutoResolve_AddressBook_No_Dialog = 1,
    /// <summary>
    /// Uses One-Off recipients method to add a recipient to a message that is not contained in the default address book or contact collection.
    /// </summary>
    AutoResolve_OneOff = 2,
    /// <summary>
    /// No name resolution methods are applied. Use this option to specify when a message is being sent to recipients that only have SMTP addresses and cannot use one of the other name resolution methods.
    /// </summary>
    AutoResolve_Manual = 3
}
