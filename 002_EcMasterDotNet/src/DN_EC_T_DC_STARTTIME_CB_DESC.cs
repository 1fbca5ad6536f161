/*
 * Holds one opaque context pointer. As an IntPtr, it defaults to IntPtr.Zero.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_DC_STARTTIME_CB_DESC
    {
        public IntPtr pvContext;

        public DN_EC_T_DC_STARTTIME_CB_DESC() { }
    }
}
