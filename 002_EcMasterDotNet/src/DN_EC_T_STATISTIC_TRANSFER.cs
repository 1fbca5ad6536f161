/*
 * Groups a count statistic and a byte statistic. Both start null.
 */
namespace EcMasterDotNet
{
    public class DN_EC_T_STATISTIC_TRANSFER
    {
        public DN_EC_T_STATISTIC Cnt;
        public DN_EC_T_STATISTIC Bytes;

        public DN_EC_T_STATISTIC_TRANSFER() { }
    }
}
