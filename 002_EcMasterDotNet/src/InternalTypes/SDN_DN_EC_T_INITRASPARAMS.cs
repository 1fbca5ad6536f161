using System;
using System.Runtime.InteropServices;

namespace EcMasterDotNet.InternalTypes
{
    /// <summary>
    /// Sequential layout with ANSI strings so the native side reads the fields in declaration
    /// order; reordering or retyping any field shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class SDN_DN_EC_T_INITRASPARAMS
    {
        /***************************************************************************************************/
        /* helper structures for marshalling                                                               */
        /***************************************************************************************************/
        // IP address in this layout means:  [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] [0] [1] [2] [3] -> ( ... for 16 bytes IP address)
        // IP address in this layout means:  [0] [1] [2] [3] -> (... for 4 bytes IP address)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] abyIpAddr = new byte[16];
        /// <summary>
        /// Follows the fixed 16-byte address block; per the layout note above, a 4-byte address
        /// fills only the leading bytes.
        /// </summary>
        public ushort wPort;
        public uint dwWatchDog;
        public uint dwCycleTime;
        public uint dwWDTOLimit;
        public UInt64 qwOemKey;
    }
}
