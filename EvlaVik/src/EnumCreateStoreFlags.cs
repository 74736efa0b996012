/// <summary>
/// Specifies additional options for creation of store accounts.
/// </summary>
public enum EnumCreateStoreFlags
{
    /// <summary>
    /// Logon to the message store using administrator privileges. The caller must have "send as" rights on the server.
    /// </summary>
    CreateStoreFlags_USE_ADMIN_PRIVILEGE = 1,
    /// <summary>
    /// Logon to public folder store of Exchange. The home server of the user profile is used.
    /// </summary>
    CreateStoreFlags_PUBLIC = 2,
    /// <summary>
    /// Logon using information in home server properties in user profile rather than information in the providers base schema information.
    /// </summary>
    CreateStoreFlags_HOME_LOGON = 4,
    /// <summary>
    /// Claim ownership of the target mailbox if another user is already delegated the Owner permission.
    /// </summary>
    CreateStoreFlags_TAKE_OWNERSHIP = 8,
    /// <summary>
    /// Specifies that the PR_HOME_SERVER_* properties should be ignored.
    /// </summary>
    CreateStoreFlags_OVERRIDE_HOME_MDB = 16,
    /// <summary>
    /// Opens a message transport.
    /// </summary>
    CreateStoreFlags_TRANSPORT = 32,
    /// <summary>
    /// Opens the remote transport specified by the PR_REMOTE_TRANSPORT_DLL flag.
    /// </summary>
    CreateStoreFlags_REMOTE_TRANSPORT = 64,
    /// <summary>
    /// Logon as the internet_anonymous account of the server.
    /// </summary>
    CreateStoreFlags_INTERNET_ANONYMOUS = 128,
    /// <summary>
    /// Causes MAPILogonEx to logon to the message store named in PR_INSTANCE_SERVER.
    /// </summary>
    CreateStoreFlags_ALTERNATE_SERVER = 256,
    /// <summary>
    /// Ignores the PR_HOME_MDB property on an offline store. This logon-flag is used when the home MDB name is changed; the existing value is stale and is ignored.
    /// </summary>
    CreateStoreFlags_IGNORE_HOME_MDB = 512,
    /// <summary>
    /// Prevents Remote Procedure Call (RPC) bind attempts, and never opens a Remote Procedure Call (RPC) connection.
    /// </summary>
    CreateStoreFlags_NO_MAIL = 1024,
    /// <summary>
    /// Overrides the PR_LAST_MODIFIER_* properties on an offline store.
    /// </summary>
    CreateStoreFlags_OVERRIDE_LAST_MODIFIER = 2048,
    /// <summary>
    /// The MAPI subsystem passes a callback that can be used to drive Remote Procedure Call (RPC) bindings.
    /// </summary>
    CreateStoreFlags_CALLBACK_LOGON = 4096,
    /// <summary>
    /// The current message store is local, if an attempt is made to open a remote store, the load will fail. Any offline store must also be local. You cannot have a local store that is offline because only remote stores can be taken offline.
    /// </summary>
    CreateStoreFlags_LOCAL = 8192,
    /// <summary>
    /// Causes MAPI to fail if no mailbox is found when attempting to open a private store.
    /// </summary>
    CreateStoreFlags_FAIL_IF_NO_MAILBOX = 16384,
    /// <summary>
    /// Cache Microsoft Exchange information on the current message store. The Exchange transport provider operates in cache mode if this flag is set, even if it has been disabled by the user.
    /// </summary>
    CreateStoreFlags_CACHE_EXCHANGE = 32768,
    /// <summary>
    /// Causes MAPI to use NAMEDPROP_MAPPING/ROPCHANGENOTIFY and attempt to reuse prior GetIDsFromNames mappings if there are no pending changes and the message store is CLI aware.<br/>
    /// Implies the clients fixing an invisible writing to mailbox condition.
    /// </summary>
    CreateStoreFlags_CLI_WITH_NAMEDPROP_FIX = 65536,
    /// <summary>
    /// Causes the message store provider Note: changeMDB should enable client logging if applicable
    /// </summary>
    CreateStoreFlags_ENABLE_LAZY_LOGGING = 131072,
    /// <summary>
    /// Makes mangling for Visual C++ CLI store providers match previous conservative behavior. Note: Whidbey store providers should set this flag to be able to run against Beta1 and up versions of MAPI.
    /// </summary>
    CreateStoreFlags_CLI_WITH_REPLID_GUID_MAPPING_FIX = 262144,
    /// <summary>
    /// Specifies that messages downloaded by Exchange will have their string properties left in Unicode. This flag makes the sync process faster and consume less memory. The caller of IMAPIFolder::CopyMessages or IMAPIFolder::CopyTo is responsible for handling any necessary Unicode-to-ANSI conversion of the string properties, if needed.
    /// </summary>
    CreateStoreFlags_NO_LOCALIZATION = 524288,
    /// <summary>
    /// This flag can be used by advanced administrators to open high-up folders in secondary mailboxes (such as TOC of a mailbox).
    /// </summary>
    CreateStoreFlags_RESTORE_DATABASE = 1048576,
    /// <summary>
    /// This flag can be used by advanced administrators to transfer between mailboxes in different forests.
    /// </summary>
    CreateStoreFlags_XFOREST_MOVE = 2097152
}
