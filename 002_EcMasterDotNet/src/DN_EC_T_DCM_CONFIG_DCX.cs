using System;

namespace EcMasterDotNet
{
    /// <summary>
    /// Settings for the Dcx variant. The fields mirror the shift settings and add an external clock
    /// fixed address and a timeout.
    /// </summary>
    public class DN_EC_T_DCM_CONFIG_DCX
    {
        /// <summary>
        /// This is a separate nested object from the MasterShift on DN_EC_T_DCM_CONFIG, and it also
        /// starts null.
        /// </summary>
        public DN_EC_T_DCM_CONFIG_MASTERSHIFT MasterShift;
        public int nCtlSetVal;
        public int nCtlGain;
        public int nCtlDriftErrorGain;
        public int nMaxValidVal;
        public bool bLogEnabled;
        public UInt32 dwInSyncLimit;
        public UInt32 dwInSyncSettleTime;
        public bool bCtlOff;
        public UInt16 wExtClockFixedAddr;
        public UInt32 dwExtClockTimeout;
        public UInt32 dwInSyncStartDelayCycle;

        public DN_EC_T_DCM_CONFIG_DCX() { }
    }
}
