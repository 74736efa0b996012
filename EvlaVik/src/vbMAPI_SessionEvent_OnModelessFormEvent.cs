/*
 * Delegate for the session's modeless-form event, carrying a command and mail item.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
public delegate void vbMAPI_SessionEvent_OnModelessFormEvent([MarshalAs(UnmanagedType.BStr)][In] string Command, [In][MarshalAs(UnmanagedType.Interface)] vbMAPI_MailItem Item);
