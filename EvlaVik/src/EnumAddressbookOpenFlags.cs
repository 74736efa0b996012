/// <summary>
/// Specifies additional options for opening the a WAddressBook object.
/// </summary>
public enum EnumAddressbookOpenFlags
{
    /// <summary>
    /// Requests best access to the AddressBook object.
    /// </summary>
    AddressBook_MAPI_BEST_ACCESS = 0x00000010,
    /// <summary>
    /// Causes AddressBook object not to use the network, and allow MAPI to work off-line.<br/>
    /// If you use this option, all changes you make to AddressBook objects do not take effect in the MAPI address book until you call AddressBook.FinishOfflineOperations.
    /// </summary>
    AddressBook_MAPI_CACHE_ONLY = 0x00004000,
    /// <summary>
    /// Enables MAPI to return a WAddressBook object that is not fully resolved and allow properties to be returned later. Do not use this flag, as its behavior is unpredictable.
    /// </summary>
    AddressBook_MAPI_DEFERRED_ERRORS = 0x00000008,
    /// <summary>
    /// Requests read/write access to the WAddressBook object. If the home server is not available, this request obtains exchange-cached resources, indicating that all changes must be made in offline mode.
    /// </summary>
    AddressBook_MAPI_MODIFY = 0x00000001,
    /// <summary>
    /// Causes AddressBook object always to use the network.<br/>
    /// If you use this option, accessing an AddressBook object is more efficient. By default, starting with Microsoft Outlook 2000, AddressBook marks changes to AddressBook objects, temporarily saves changes in memory, and then updates the server. Setting this flag causes all such changes to go to the network immediately.
    /// </summary>
    AddressBook_MAPI_NO_CACHE = 0x00000200,
}
