/*
 * Pairs a maximum data length with a raw data pointer. The pointer defaults to IntPtr.Zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_MBXTFER_DESC
    {
        public UInt32 dwMaxDataLen;
        public IntPtr pbyMbxTferDescData;

        public DN_EC_T_MBXTFER_DESC() { }
    }
}
