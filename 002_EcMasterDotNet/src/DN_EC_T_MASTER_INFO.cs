/*
 * Bundles a master version number with bus diagnosis and mailbox statistics objects. Both objects
 * start null.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_MASTER_INFO
    {
        public UInt32 dwMasterVersion;
        public DN_EC_T_BUS_DIAGNOSIS_INFO BusDiagnosisInfo;
        public DN_EC_T_MAILBOX_STATISTICS MailboxStatistics;

        public DN_EC_T_MASTER_INFO() { }
    }
}
