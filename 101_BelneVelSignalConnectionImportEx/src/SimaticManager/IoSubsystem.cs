/*
 * Models one IO subsystem entry as a flat record: over a hundred attributes stored as strings, one
 * bool flag, lists of input addresses, output addresses and symbols, and a nested
 * IoSubsystemParameter holding its parameter settings. The constructor gives every collection and
 * the nested parameter object an empty instance, so callers can add to them at once, while scalar
 * attributes stay null until set. IoSubsystemComparer reads SLOT from these records to order them
 * numerically. No member validates or converts its value.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    internal class IoSubsystem
    {
        /// <summary>
        /// Creates the four reference members so a fresh object never exposes a null list or a null
        /// Parameters. The nested IoSubsystemParameter creates its own lists, so a call like
        /// subsystem.Parameters.WireBreak.Add(...) works on a new instance. The setters are public,
        /// so a caller that later assigns null removes this guarantee.
        /// </summary>
        public IoSubsystem()
        {
            InAddresses = new List<Address>();
            OutAddresses = new List<Address>();
            Parameters = new IoSubsystemParameter();
            Symbols = new List<Parameters.Symbol>();
        }

        /// <summary>
        /// From here on, each attribute holds the raw text it was given, or null if it was never
        /// set. Numeric or flag values such as SLOT, POS_X or ROUTERACTIVE must be parsed by
        /// whoever reads them.
        /// </summary>
        public string ASSIGN_TYPE { get; set; }
        public string MRP_INSTANCE_NUMBER { get; set; }
        public string IRT_LINE_RX_DELAY { get; set; }
        public string PN_RINGSTATUS_STRUCT { get; set; }
        public string MRP_INSTANCES { get; set; }
        public string MRP_MULTI_DIAGNOSIS { get; set; }
        public string MRP_MULTI_CONFIGURATION { get; set; }
        public string IRT_OPTIMIZATION_STRUCT { get; set; }
        public string EXT_SENDCLOCK { get; set; }
        public string NO_SET_TO_MAX { get; set; }
        public string NO_OF_EXT_CONTROLLER { get; set; }
        public string PN_SUBMODULE_IDENTNUMBER { get; set; }
        public string PN_MODULE_IDENTNUMBER { get; set; }
        public string LIST_SUBMODULES { get; set; }
        public string HAS_SHARED_SUBMODULES { get; set; }
        public string RINGPORT_CONFIG_SUPPORTED { get; set; }
        public string DEFAULT_RINGPORT { get; set; }
        public string MRP_DOMAIN { get; set; }
        public string MRP_DIAGNOSIS { get; set; }
        public string IRT_BANDWIDTH_OVERRIDE_ALLOWED { get; set; }
        public string MRP_CONFIGURATION { get; set; }
        public string COUPLING_UID { get; set; }
        public string PN_DEVICE_ID { get; set; }
        public string IRT_FIBEROPTIC_TYPE { get; set; }
        public string IRT_FIBEROPTIC_CABLETYPE { get; set; }
        public string IRT_PN_RATIO { get; set; }
        public string IRT_SUPPORTED_RT_CLASSES { get; set; }
        public string ATTR_PASSIVATION_TYPE { get; set; }
        public string _ATTR4_111562 { get; set; }
        public string IRT_SYNC_WHOLE_DEVICE { get; set; }
        public string IRT_ADJUST_TITO { get; set; }
        public string IRT_CACF { get; set; }
        public string PN_TRANSFERMODULE_UPD_TIME { get; set; }
        public string PN_API { get; set; }
        public string PRAL_DAL_STATE { get; set; }
        public string CLSYNC_MODE { get; set; }
        public string LINE_DELAY_SELECTOR { get; set; }
        public string ETHERNET_MED_DUP { get; set; }
        public string MULTICAST_BOUNDARY { get; set; }
        public string PORT_LLDP_BOUNDARY { get; set; }
        public string PORT_DCP_BOUNDARY { get; set; }
        public string PORT_DOMAIN_BOUNDARY { get; set; }
        public string PORT_DEACTIVATED { get; set; }
        public string ETH_MEDIUM_RUNTIME_CHECK { get; set; }
        public string LINK_STATE_DIAG_REQUIRE { get; set; }
        public string LINE_DELAY { get; set; }
        public string LINE_COMMENT { get; set; }
        public string IRT_SENDCLOCK_FACTOR { get; set; }
        public string PN_ALARM_FILTER { get; set; }
        public string IRT_PTCP_SUBDOMAIN_ID_HASH { get; set; }
        public string IRT_PTCP_SUBDOMAIN_ID_DATA { get; set; }
        public string IRT_REDUNDANCY { get; set; }
        public string PN_DEVICE_FSU_PRIORITY { get; set; }
        public string IRT_DEVICE_CYCLE_GROUP { get; set; }
        public string IRT_SYNC_FLAG { get; set; }
        public string IRT_DETERMINATION_LEVEL { get; set; }
        public string NETWORK_COMPONENT_DIAG { get; set; }
        public string SUBSLOT { get; set; }
        public string PLANT_DESIGNATION { get; set; }
        public string PN_WATCHDOGFACTOR { get; set; }
        public string PN_GENERATED_SCF { get; set; }
        public string PN_DEVICE_SCF_L { get; set; }
        public string IRT_DOMAIN_NAME { get; set; }
        public string PN_FIXED_UPDATE_TIME { get; set; }
        public string PLANT_LOCATION { get; set; }
        public string ADDITIONAL_INFORMATION { get; set; }
        public string INSTALLATION_DATE { get; set; }
        public string ASSET_ID { get; set; }
        public string PNDX_MODE { get; set; }
        public string PN_EQUIDISTANT_CYCLE { get; set; }
        public string PN_TO { get; set; }
        public string PN_TI { get; set; }
        public string STATUSBYTE { get; set; }
        /// <summary>
        /// MAC, IP, subnet mask and router address are plain strings with no format check, so an
        /// empty or malformed address is stored exactly as given.
        /// </summary>
        public string MACADDRESS { get; set; }
        public string IPADDRESS { get; set; }
        public string SUBNETMASK { get; set; }
        public string ROUTERADDRESS { get; set; }
        public string ROUTERACTIVE { get; set; }
        public string ISOACTIVE { get; set; }
        public string PN_IPADDR_MODE_DEV { get; set; }
        public string PN_LINKSV_UPD_TIME { get; set; }
        public string LINK_STNR_MAP { get; set; }
        public string LINK_STNR { get; set; }
        public string CP_DS_ROUTING_ACTIV { get; set; }
        public string DP_CLOCK_INT { get; set; }
        public string DP_MASTER_MODE { get; set; }
        public string DP_VERSION { get; set; }
        public string L2_ADDR_EQUI_MASTER { get; set; }
        public string ETHERNET_MEDIUM_DUPLEX { get; set; }
        public string IOSUBSYSTEM { get; set; }
        public string IOSUBSYSTEM_NAME { get; set; }
        public string PROFIBUSADDRESS { get; set; }
        public string LINKED_SUBNETNAME { get; set; }
        public string ALARM_OB_N { get; set; }
        public string DP_CLOCK_MODE { get; set; }
        public string SLAVE_ACTIVE_PASSIVE { get; set; }
        /// <summary>
        /// This is the only non-string attribute. It defaults to false, so an unset value cannot be
        /// told apart from an explicit false.
        /// </summary>
        public bool AUTOCREATED { get; set; }
        public string DPSUBSYSTEM { get; set; }
        public string MASTER_NAME { get; set; }
        public string DPADDRESS { get; set; }
        public string PN_USE_DEVICE_SPEC_UPD_TIME { get; set; }
        public string SUBNET_NAME { get; set; }
        public string DNS_CHECK { get; set; }
        public string PN_USER_DEF_UPD_TIME { get; set; }
        public string PRODUCT_CODE { get; set; }
        public string PRODUCT_VERSION { get; set; }
        public string PRODUCT_TYPE { get; set; }
        public string IOADDRESS { get; set; }
        /// <summary>
        /// IoSubsystemComparer parses this with int.Parse. Null or empty sorts before any number,
        /// and numbers compare by value, so slots "10", "", "2" sort as "", "2", "10" rather than
        /// in text order. Any non-integer text makes the comparison throw FormatException.
        /// </summary>
        public string SLOT { get; set; }
        public string PN_PHASE_RELATION { get; set; }
        public string PN_MIN_VERSION { get; set; }
        public string STEP7_VERSION { get; set; }
        public string GUI_HIDE { get; set; }
        public string OBJECT_REMOVEABLE { get; set; }
        public string POS_X { get; set; }
        public string POS_Y { get; set; }
        public string SIZE_X { get; set; }
        public string MODULE_ADD_FLAGS { get; set; }
        public string SIZE_Y { get; set; }
        public string CAX_APP_ID { get; set; }
        public string OBJECT_COPYABLE { get; set; }
        public string CREATOR { get; set; }
        public string COMMENT { get; set; }
        public string PN_DEVICE_UPD_TIME { get; set; }
        public string IRT_GROUP_NR { get; set; }
        public string IPACTIVE { get; set; }
        public string OPTIONENHANDLING { get; set; }
        public string CPU_NO { get; set; }
        public string ALARM_OB_NO { get; set; }
        public string IRT_PN_USER_RATIO { get; set; }
        /// <summary>
        /// Input and output addresses are kept in separate lists, and both start empty. The class
        /// does not check for duplicates or for overlap between the two lists.
        /// </summary>
        public List<Address> InAddresses { get; set; }
        public List<Address> OutAddresses { get; set; }
        /// <summary>
        /// The Parameters qualifier here names a type or namespace. It is not the Parameters
        /// property on the next line, which holds an IoSubsystemParameter.
        /// </summary>
        public List<Parameters.Symbol> Symbols { get; set; }
        /// <summary>
        /// Replacing this object discards every list the previous instance held.
        /// </summary>
        public IoSubsystemParameter Parameters { get; set; }
    }
}
