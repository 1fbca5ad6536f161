/*
 * Holds a set value, a log flag and a start-time callback descriptor. The descriptor starts null.
 */
namespace EcMasterDotNet
{
    public class DN_EC_T_DCM_CONFIG_LINKLAYERREFCLOCK
    {
        public int nCtlSetVal;
        public bool bLogEnabled;
        public DN_EC_T_DC_STARTTIME_CB_DESC DcStartTimeCallbackDesc;

        public DN_EC_T_DCM_CONFIG_LINKLAYERREFCLOCK() { }
    }
}
