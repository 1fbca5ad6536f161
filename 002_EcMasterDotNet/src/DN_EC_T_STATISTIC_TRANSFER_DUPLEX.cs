/*
 * Pairs a read transfer statistic with a write transfer statistic. Both start null.
 */
namespace EcMasterDotNet
{
    public class DN_EC_T_STATISTIC_TRANSFER_DUPLEX
    {
        public DN_EC_T_STATISTIC_TRANSFER Read;
        public DN_EC_T_STATISTIC_TRANSFER Write;

        public DN_EC_T_STATISTIC_TRANSFER_DUPLEX() { }
    }
}
