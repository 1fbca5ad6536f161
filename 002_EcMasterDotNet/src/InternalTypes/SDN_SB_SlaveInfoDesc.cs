/*
 * Marshalling layouts for a scan-bus slave-info exchange: a request picks an info entry and slave
 * auto-increment address, and the response returns that entry's bytes.
 */
using System.Runtime.InteropServices;

namespace EcMasterDotNet.InternalTypes
{
    [StructLayout(LayoutKind.Sequential)]
    public class SDN_SB_SLAVEINFO_REQ_DESC
    {
        public INFOENTRY eInfoEntry;
        public short wAutoIncAddress;
    };

    [StructLayout(LayoutKind.Sequential)]
    public class SDN_SB_SLAVEINFO_RES_DESC
    {
        public INFOENTRY eInfoEntry;
        public uint dwInfoLength;
        /// <summary>
        /// Passed across the native boundary as a SAFEARRAY of unsigned bytes, not an inline
        /// fixed-size buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)]
        public byte[] pbyInfo;
    }
}
