/*
 * Holds a slave's EoE settings. Each bool flag is paired with the value that follows it. A flag
 * does not allocate its array, and all arrays and szDnsName start null whatever the flag says.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_CFG_SLAVE_EOE_INFO
    {
        public UInt32 dwSlaveId;
        public bool bMacAddr;
        public Byte[] abyMacAddr;
        public bool bIpAddr;
        public Byte[] abyIpAddr;
        public bool bSubnetMask;
        public Byte[] abySubnetMask;
        public bool bDefaultGateway;
        public Byte[] abyDefaultGateway;
        public bool bDnsServer;
        public Byte[] abyDnsServer;
        public bool bDnsName;
        public string szDnsName;

        public DN_EC_T_CFG_SLAVE_EOE_INFO() { }
    }
}
