/*
 * Bundles a mode value with one settings object per DC mode variant. The constructor leaves every
 * nested object null, so each one must be created before its fields are written.
 */
namespace EcMasterDotNet
{
    public class DN_EC_T_DCM_CONFIG
    {
        public DN_EC_T_DCM_MODE eMode;
        public DN_EC_T_DCM_CONFIG_BUSSHIFT BusShift;
        public DN_EC_T_DCM_CONFIG_MASTERSHIFT MasterShift;
        public DN_EC_T_DCM_CONFIG_LINKLAYERREFCLOCK LinkLayerRefClock;
        public DN_EC_T_DCM_CONFIG_MASTERREFCLOCK MasterRefClock;
        public DN_EC_T_DCM_CONFIG_DCX Dcx;

        public DN_EC_T_DCM_CONFIG() { }
    }
}
