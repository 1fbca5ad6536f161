/*
 * Returns a client id together with input and output pointers and their sizes. The pointers
 * default to IntPtr.Zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_REGISTERRESULTS
    {
        public UInt32 dwClntId;
        public IntPtr pbyPDIn;
        public UInt32 dwPDInSize;
        public IntPtr pbyPDOut;
        public UInt32 dwPDOutSize;

        public DN_EC_T_REGISTERRESULTS() { }
    }
}
