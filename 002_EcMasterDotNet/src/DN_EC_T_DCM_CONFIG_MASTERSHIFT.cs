/*
 * Holds master shift control settings. Both DN_EC_T_DCM_CONFIG and DN_EC_T_DCM_CONFIG_DCX use this
 * type, each through its own separate instance.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_DCM_CONFIG_MASTERSHIFT
    {
        public int nCtlSetVal;
        public int nCtlGain;
        public int nCtlDriftErrorGain;
        public int nMaxValidVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public bool bCtlOff;
        public UInt32 dwInSyncStartDelayCycle;

        public DN_EC_T_DCM_CONFIG_MASTERSHIFT() { }
    }
}
