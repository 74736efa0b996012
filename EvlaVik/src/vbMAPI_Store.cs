/*
 * Declares the dual COM interface for one MAPI message store, as returned by the session and the
 * stores collection. It exposes the store's identity strings, its root and default folders, and
 * lookups that turn entry ID strings into items and folders. It also raises a new-mail event
 * carrying an entry ID that GetItemFromID can resolve.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("D1E48D0C-9B06-4134-ADE1-E2D3CB952551")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface vbMAPI_Store
{
    [DispId(4)]
    vbMAPI_Properties Properties { [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// PropertySetGUID is passed as a string, and ID as a VARIANT, so its type is chosen by the
    /// caller. DataType is sent as an unsigned 32-bit value.
    /// </summary>
    [DispId(10)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    vbMAPI_Property NamedProperties([MarshalAs(UnmanagedType.BStr), In] string PropertySetGUID, [MarshalAs(UnmanagedType.Struct), In] object ID, [MarshalAs(UnmanagedType.U4), In] EnumMAPIPropDataTypes DataType);

    /// <summary>
    /// These large dispatch IDs come from the type library and must stay exact for late binding to
    /// work.
    /// </summary>
    [DispId(1610940416)]
    string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(1610940418)]
    string MdbProvider { [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(1610940419)]
    string EntryID { [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(1610940420)]
    string SearchKey { [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// Returns only the folder's entry ID string, without opening the folder as GetDefaultFolder
    /// does.
    /// </summary>
    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDefaultFolderEntryID([MarshalAs(UnmanagedType.U4), In] EnumDefaultFolderType DefaultFolder);

    [DispId(6)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    vbMAPI_Folder GetDefaultFolder([MarshalAs(UnmanagedType.U4), In] EnumDefaultFolderType DefaultFolder);

    [DispId(15)]
    vbMAPI_Session Session { [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Unlike the session version, this lookup takes no store ID, because the lookup runs on this
    /// store.
    /// </summary>
    [DispId(17)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    vbMAPI_MailItem GetItemFromID([MarshalAs(UnmanagedType.BStr), In] string EntryID);

    [DispId(18)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    vbMAPI_Folder GetFolderFromID([MarshalAs(UnmanagedType.BStr), In] string EntryID);

    [DispId(81)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool CompareEntryIDs([MarshalAs(UnmanagedType.BStr), In] string EntryID1, [MarshalAs(UnmanagedType.BStr), In] string EntryID2);

    [DispId(1610940424)]
    vbMAPI_Folder IPMRootFolder { [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(1610940425)]
    vbMAPI_Folder RootFolder { [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// The message to withdraw is named by its entry ID string.
    /// </summary>
    [DispId(1610940426)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void AbortSubmit([MarshalAs(UnmanagedType.BStr), In] string EntryID);

    /// <summary>
    /// This store exposes MAPIOBJECT as read-only, while the session's version also has a setter.
    /// </summary>
    [DispId(150)]
    object MAPIOBJECT { [return: MarshalAs(UnmanagedType.IUnknown)] get; }

    /// <summary>
    /// Handlers receive the new message's entry ID, which GetItemFromID on this store can resolve.
    /// </summary>
    [DispId(2000)]
    event vbMAPI_StoreEvent_OnNewMail OnNewMail;
}
