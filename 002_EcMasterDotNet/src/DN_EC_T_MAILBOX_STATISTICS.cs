/*
 * Keeps one read and write statistic pair per mailbox protocol, plus raw mailbox and a reserved
 * slot. Each slot starts null. Each level of nesting, from duplex to transfer to statistic, must
 * be created before counts can be stored.
 */
namespace EcMasterDotNet
{
    public class DN_EC_T_MAILBOX_STATISTICS
    {
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX Aoe;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX Coe;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX Eoe;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX Foe;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX Soe;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX Voe;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX RawMbx;
        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX aRes;

        public DN_EC_T_MAILBOX_STATISTICS() { }
    }
}
