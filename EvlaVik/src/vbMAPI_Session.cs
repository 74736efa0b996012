/*
 * Declares the dual COM interface for a MAPI session. Callers log on to a profile, a PST file or
 * an Exchange mailbox. From the session they reach stores, folders, items, profiles, signatures
 * and the address book. Entry IDs cross as BSTR strings and lead back to objects through the
 * GetXFromID methods. DispId attributes pin dispatch IDs that late-bound callers rely on, and
 * ComAliasName keeps the type-library names of the returned types.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("73283D5E-0D8F-4B59-A3E4-AFA3FA6B5567")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface vbMAPI_Session
{
    /// <summary>
    /// The optional values are compiled into the metadata, so a bare call sends an empty profile
    /// name and password, shows no dialog, asks for a new session and passes window handle 0.
    /// </summary>
    void LogOn([MarshalAs(UnmanagedType.BStr)] string ProfileName = "", [MarshalAs(UnmanagedType.BStr)] string Password = "", bool ShowDialog = false, bool NewSession = true, int ParentWindowHandle = 0, bool AllowOthers = false);

    /// <summary>
    /// Format and Encryption default to the enums' Default members, and DisplayName and Password
    /// default to empty strings.
    /// </summary>
    void LogOnPSTStore([MarshalAs(UnmanagedType.BStr)] string FilePath, EnumPSTFileFormat Format = EnumPSTFileFormat.PSTFileFormat_Default, [MarshalAs(UnmanagedType.BStr)] string DisplayName = "", [MarshalAs(UnmanagedType.BStr)] string Password = "", EnumPSTEncryptionType Encryption = EnumPSTEncryptionType.PSTEncryption_Default);

    /// <summary>
    /// User and Server are required, and both flags default to false.
    /// </summary>
    void LogOnExchangeMailbox([MarshalAs(UnmanagedType.BStr)] string User, [MarshalAs(UnmanagedType.BStr)] string Server, bool EncryptConnection = false, bool IgnoreNoPF = false);

    /// <summary>
    /// Dispatch ID 4 must match the type library, because late-bound calls resolve Stores by that
    /// number.
    /// </summary>
    [DispId(4)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_Stores")]
    vbMAPI_Stores Stores { get; }

    [DispId(5)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_Accounts")]
    vbMAPI_Accounts Accounts { get; }

    [DispId(6)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_Options")]
    vbMAPI_Options Options { get; }

    [DispId(7)]
    string ProfileName { [return: MarshalAs(UnmanagedType.BStr)] get; }

    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_Folder")]
    vbMAPI_Folder GetDefaultFolder(EnumDefaultFolderType DefaultFolder);

    [DispId(9)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_AddressEntry")]
    vbMAPI_AddressEntry CurrentUser { get; }

    void OutlookSendReceiveAll();

    /// <summary>
    /// EntryIDStore is optional and defaults to an empty string, so a caller can pass only the
    /// item's entry ID.
    /// </summary>
    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_MailItem")]
    vbMAPI_MailItem GetItemFromID([MarshalAs(UnmanagedType.BStr)] string EntryID, [MarshalAs(UnmanagedType.BStr)] string EntryIDStore = "");

    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_Folder")]
    vbMAPI_Folder GetFolderFromID([MarshalAs(UnmanagedType.BStr)] string EntryID, [MarshalAs(UnmanagedType.BStr)] string EntryIDStore = "");

    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_Store")]
    vbMAPI_Store GetStoreFromID([MarshalAs(UnmanagedType.BStr)] string EntryID, EnumOpenStoreFlags OpenFlags = EnumOpenStoreFlags.OpenStoreFlags_MAPI_BEST_ACCESS);

    /// <summary>
    /// The result is marshaled as a VARIANT_BOOL, in which true is -1 and false is 0.
    /// </summary>
    [DispId(81)]
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool CompareEntryIDs([MarshalAs(UnmanagedType.BStr)] string EntryID1, [MarshalAs(UnmanagedType.BStr)] string EntryID2);

    /// <summary>
    /// blnCreateNew also crosses as a VARIANT_BOOL and defaults to false.
    /// </summary>
    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_MailItem")]
    vbMAPI_MailItem GetMessageFromMsgFile([MarshalAs(UnmanagedType.BStr)] string FilePath, [MarshalAs(UnmanagedType.VariantBool)] bool blnCreateNew = false);

    [DispId(84)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_Profiles")]
    vbMAPI_Profiles Profiles { get; }

    [DispId(85)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_OutlookSignatures")]
    vbMAPI_OutlookSignatures OutlookSignatures { get; }

    /// <summary>
    /// The first argument is marshaled as a VARIANT, so one parameter can carry a string or a COM
    /// object. The flag defaults are raw numbers cast to the enums, so check them against the enum
    /// definitions before changing them.
    /// </summary>
    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_Store")]
    vbMAPI_Store GetSharedMailbox([MarshalAs(UnmanagedType.Struct)] object NameOrAddressOrEntryIDOrObject, EnumCreateStoreFlags EntryIDFlags = (EnumCreateStoreFlags)12, EnumOpenStoreFlags OpenStoreFlags = (EnumOpenStoreFlags)177);

    /// <summary>
    /// DefaultFolder is passed as an unsigned 32-bit value.
    /// </summary>
    [return: ComAliasName("EvlaVik.MAPIx64.vbMAPI_Folder")]
    vbMAPI_Folder GetSharedDefaultFolder([MarshalAs(UnmanagedType.Struct)] object NameOrAddressOrEntryIDOrObject, [MarshalAs(UnmanagedType.U4)] EnumDefaultFolderType DefaultFolder);

    /// <summary>
    /// The getter hands back the underlying object as a raw IUnknown. Both accessors share dispatch
    /// ID 150.
    /// </summary>
    [DispId(150)]
    object MAPIOBJECT { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(150)][return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(150)] set; }

    void DeliverNow();

    [DispId(151)]
    [ComAliasName("EvlaVik.MAPIx64.vbMAPI_AddressBook")]
    vbMAPI_AddressBook AddressBook { get; }

    /// <summary>
    /// Handlers take the command string and mail item defined by the OnModelessFormEvent delegate.
    /// </summary>
    [DispId(200)]
    event vbMAPI_SessionEvent_OnModelessFormEvent OnModelessFormEvent;
}
