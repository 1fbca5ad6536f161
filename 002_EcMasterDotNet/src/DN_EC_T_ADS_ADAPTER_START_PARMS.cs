/*
 * Holds start settings for an ADS adapter in public fields. The constructor leaves targetNetID
 * null, so callers must create it separately.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_ADS_ADAPTER_START_PARMS
    {
        public UInt32 dwSignature;
        public UInt32 dwSize;
        public UInt32 dwThreadPriority;
        public DN_EC_T_AOE_NETID targetNetID;
        public UInt16 targetPort;

        public DN_EC_T_ADS_ADAPTER_START_PARMS() { }
    }
}
