/*
 * Delegate for a store's new-mail event, passing the message entry ID.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void vbMAPI_StoreEvent_OnNewMail([MarshalAs(UnmanagedType.BStr)][In] string EntryID);
