/// <summary>
/// Specifies the type of simple name to be returned by SimpleDisplayName property of a WAddressEntry object.
/// </summary>
public enum EnumAddressDisplayType
{
    /// <summary>
    /// A simple user name.
    /// </summary>
    AddressDisplayType_User,
    /// <summary>
    /// Mail Distribution List. A group of users.
    /// </summary>
    AddressDisplayType_DistList,
    /// <summary>
    /// A Public Folder or any Exchange Server folder.
    /// </summary>
    AddressDisplayType_Forum,
    /// <summary>
    /// An autonomous Messaging agent.
    /// </summary>
    AddressDisplayType_Agent,
    /// <summary>
    /// A user organization.
    /// </summary>
    AddressDisplayType_Organization,
    /// <summary>
    /// A hidden Distribution List.
    /// </summary>
    AddressDisplayType_PrivateDistList,
    /// <summary>
    /// A remote mail system.
    /// </summary>
    AddressDisplayType_RemoteUser,
}
