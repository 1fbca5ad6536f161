/*
 * Mirrors the native shell file-information record so SHGetFileInfo can fill it; the sequential
 * layout and the fixed string lengths must match the native record for marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.BrisaLio.Controls
{
    /// <summary>
    /// File information filled by SHGetFileInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
}
