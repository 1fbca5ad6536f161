/*
 * Carries input and output buffer pointers with their sizes, plus an output count. The pointers
 * default to IntPtr.Zero.
 */
using System;


namespace EcMasterDotNet
{
    public class DN_EC_T_IOCTLPARMS
    {
        public IntPtr pbyInBuf;
        public UInt32 dwInBufSize;
        public IntPtr pbyOutBuf;
        public UInt32 dwOutBufSize;
        public UInt32 pdwNumOutData;

        public DN_EC_T_IOCTLPARMS() {}
    }
}
