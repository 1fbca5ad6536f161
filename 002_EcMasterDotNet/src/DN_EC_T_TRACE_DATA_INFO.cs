/*
 * Points at trace data, with an offset and a 16-bit size. The pointer defaults to IntPtr.Zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_TRACE_DATA_INFO
    {
        public IntPtr pbyData;
        public UInt32 dwOffset;
        public UInt16 wSize;

        public DN_EC_T_TRACE_DATA_INFO() { }
    }
}
