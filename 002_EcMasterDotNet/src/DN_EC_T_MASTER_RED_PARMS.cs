/*
 * Holds redundancy settings: an enable flag, input and output sizes, a maximum number of acyclic
 * frames per cycle, and two update flags.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_MASTER_RED_PARMS
    {
        public bool bEnabled;
        public UInt16 wMasterPdOutSize;
        public UInt16 wMasterPdInSize;
        public UInt32 dwMaxAcycFramesPerCycle;
        public bool bUpdateSlavePdOut;
        public bool bUpdateSlavePdIn;

        public DN_EC_T_MASTER_RED_PARMS() { }
    }
}
