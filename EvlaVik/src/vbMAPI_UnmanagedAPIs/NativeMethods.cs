/*
 * Declares P/Invoke signatures for kernel32 functions that allocate memory, copy a managed byte
 * array into unmanaged memory, and look up loaded modules and their exports.
 */
using System;
using System.Runtime.InteropServices;

namespace vbMAPI_UnmanagedAPIs
{
    class NativeMethods
    {

        [DllImport("kernel32.dll", EntryPoint = "VirtualAlloc", SetLastError = false)]
        internal static extern IntPtr VirtualAlloc(IntPtr StartAddr, IntPtr Size, uint AllocationType, uint Protect);

        /// <summary>
        /// RtlMoveMemory is exposed as CopyMemoryByteArray, and Length counts bytes.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = false)]
        internal static extern void CopyMemoryByteArray(IntPtr Destination, byte[] Source, IntPtr Length);

        /// <summary>
        /// Binds the ANSI variant to match LPStr, and BestFitMapping off stops lossy character
        /// substitution.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandleA", BestFitMapping = false, SetLastError = false)]
        internal static extern IntPtr GetModuleHandle([MarshalAs(UnmanagedType.LPStr)] string ModuleName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", BestFitMapping = false, SetLastError = false)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string ProcName);
    }
}
