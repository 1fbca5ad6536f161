/*
 * Mirrors a native socket address: an int family followed by a 14-byte data array marshalled
 * inline.
 */
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Base.Ethernet.WinPcap
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SocketAddress
    {
        public int family;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public byte[] data;
    }
}
