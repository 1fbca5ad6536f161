/*
 * Collects DC configuration values: a client id, a timeout, limits, a settle time, burst length
 * and bulk, distribution and ordering flags, and a start-time grid. It stores them without
 * validation.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_DC_CONFIGURE
    {
        public UInt32 dwClntId;
        public UInt32 dwTimeout;
        public UInt32 dwDevLimit;
        public UInt32 dwSettleTime;
        public UInt32 dwTotalBurstLength;
        public UInt32 dwBurstBulk;
        public bool bBulkInLinkLayer;
        public bool bAcycDistributionDisabled;
        public UInt32 dwDcStartTimeGrid;
        public bool bDcInitBeforeSlaveStateChange;

        public DN_EC_T_DC_CONFIGURE() { }
    }
}
