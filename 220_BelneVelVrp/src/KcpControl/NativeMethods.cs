/*
 * Declares the exported functions of vrpctrldll.dll with the cdecl calling convention. They cover
 * connecting, disconnecting and focusing a device identified by a UInt32 ip, active and passive
 * requests with millisecond timeouts, key press and release, operating mode, USB mount and
 * unmount, reading server credentials, freeing native memory, and setting the log level. Most
 * calls report success as a bool. A callback registered through vrpctrl_setCallback receives an ip
 * and an Int32 status.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.Vrp.KcpControl
{
    /// <summary>
    /// Native methods from vrpctrldll.dll.
    /// </summary>
    internal static class NativeMethods
    {
        private const String dllName = "vrpctrldll.dll";

        /// <summary>
        /// MarshalAs(I1) reads the native return value as a one-byte bool; without it .NET expects
        /// a four-byte Win32 BOOL.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_connect([MarshalAs(UnmanagedType.U4)] UInt32 iIp, bool bLegacyMode, [MarshalAs(UnmanagedType.U4)] UInt32 iTimeoutMs);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_disconnect([MarshalAs(UnmanagedType.U4)] UInt32 ip);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_setFocus([MarshalAs(UnmanagedType.U4)] UInt32 ip);

        /// <summary>
        /// If the native side keeps this function pointer after the call returns, the managed
        /// delegate instance must stay referenced, or the garbage collector may reclaim it while
        /// native code can still call it.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_setCallback( [MarshalAs(UnmanagedType.FunctionPtr)] CallbackDelegate callback);

        /// <summary>
        /// This import has no return MarshalAs, so its bool result is marshalled as a four-byte
        /// Win32 BOOL.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool vrpctrl_keyPressed([MarshalAs(UnmanagedType.U4)] UInt32 keyCode);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool vrpctrl_keyReleased([MarshalAs(UnmanagedType.U4)] UInt32 keyCode);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool vrpctrl_setOpMode([MarshalAs(UnmanagedType.U4)] UInt32 opMode);

        /// <summary>
        /// The credentials come back as raw IntPtr values, so the marshaller neither copies nor
        /// frees the native strings; the caller must read them and release them.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_getRdpServerCredentials(out IntPtr userName, out IntPtr password, [MarshalAs(UnmanagedType.U4)] UInt32 iTimeoutMs);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_free(out IntPtr pointer);

        /// <summary>
        /// The DllImport has no CharSet, so the C# default of Ansi applies and path and serialNo
        /// are passed as ANSI char* strings.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_mountUSB(String path, String serialNo);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_unmountUSB(String path, String serialNo);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_doActiveRequest([MarshalAs(UnmanagedType.U4)] UInt32 iTimeoutMs);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_doPassiveRequest([MarshalAs(UnmanagedType.U4)] UInt32 iTimeoutMs);

        /// <summary>
        /// The enum is passed by value as an int, so its numbers must match the native levels.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool vrpctrl_setLogLevel(LogLevel logLevel);

        // Native callback definition
        internal delegate void CallbackDelegate([MarshalAs(UnmanagedType.U4)] UInt32 ip, Int32 status);

        // Native log level definition
        public enum LogLevel
        {
            /// <summary>
            /// The numbers run from Fatal at 0 up to Debug at 4.
            /// </summary>
            Fatal = 0,
            Critical = 1,
            Warning = 2,
            Info = 3,
            Debug = 4,
        }
    }
}
