/*
 * Holds control settings for the bus shift variant: set value, gains, a validity limit, in-sync
 * limit and timing, and on/off flags. Integers start at zero and flags start false.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_DCM_CONFIG_BUSSHIFT
    {
        public int nCtlSetVal;
        public int nCtlGain;
        public int nCtlDriftErrorGain;
        public int nMaxValidVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public bool bCtlOff;
        public bool bUseDcLoopCtlStdValues;
        public UInt32 dwInSyncStartDelayCycle;

        public DN_EC_T_DCM_CONFIG_BUSSHIFT() { }
    }
}
