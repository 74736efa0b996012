/*
 * Declares the dual COM collection of a session's message stores. It inherits IEnumerable, so
 * foreach can walk the stores. It also gives a count, lookup of a store by index or name, the
 * default store and a settable link back to the session.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport]
[Guid("31B5F72C-93C0-4EF4-9C48-E4609D3F1942")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface vbMAPI_Stores : IEnumerable
{
    [DispId(1)]
    int Count { get; }

    /// <summary>
    /// IndexOrName crosses as a VARIANT, so a number or a string fits. OpenFlags defaults to 0.
    /// </summary>
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    vbMAPI_Store Item([MarshalAs(UnmanagedType.Struct)] object IndexOrName, int OpenFlags = 0);

    [DispId(258)]
    vbMAPI_Store DefaultStore { [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Unlike the other properties here, Session has a setter, which passes an interface pointer.
    /// </summary>
    [DispId(275)]
    vbMAPI_Session Session { [return: MarshalAs(UnmanagedType.Interface)] get; [param: MarshalAs(UnmanagedType.Interface)] set; }
}
