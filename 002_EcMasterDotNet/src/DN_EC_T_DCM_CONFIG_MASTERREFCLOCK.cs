/*
 * Holds a set value, a log flag and in-sync limit and timing values for the master reference clock
 * variant. All start at zero or false.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_DCM_CONFIG_MASTERREFCLOCK
    {
        public int nCtlSetVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public UInt32 dwInSyncStartDelayCycle;

        public DN_EC_T_DCM_CONFIG_MASTERREFCLOCK() { }
    }
}
