/*
 * Holds the data for one rack as a flat set of string attributes, plus lists of input and output
 * addresses and a parameter object. Every attribute is a public auto-property of type string, so
 * values are kept as plain text with no parsing or validation, and any attribute that is never
 * assigned stays null. The constructor is the only logic: it gives the two address lists and the
 * parameter object non-null starting values, so code that fills a Rack can add to them at once.
 * Being internal, the class can be used only from within its own assembly.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    /// <summary>
    /// Plain mutable data holder with no equality, copying or validation of its own, so two Rack
    /// instances with the same values are still different objects.
    /// </summary>
    internal class Rack
    {
        /// <summary>
        /// Like every attribute below, this is an auto-property with a public setter, so any caller
        /// can overwrite or clear it at any time, and reading an unset attribute yields null rather
        /// than an empty string.
        /// </summary>
        public string ASSIGN_TYPE { get; set; }

        public string LINKED_PORT { get; set; }

        public string IRT_LINE_RX_DELAY { get; set; }

        public string PN_RINGSTATUS_STRUCT { get; set; }

        public string IP_CONFIG_MODES { get; set; }

        public string IRT_STARTTIMETX { get; set; }

        public string LEGACY_LLDP_ENABLED { get; set; }

        public string MRP_DIAGNOSIS { get; set; }

        public string SHARED_DEVICE_SUPPORTED { get; set; }

        public string IRT_OPTIMIZATION_STRUCT { get; set; }

        public string MRP_CONFIGURATION { get; set; }

        public string SNMP_ACTIVE { get; set; }

        public string THIRDPARTY_DEVICE_COUPLING_ALLOWED { get; set; }

        public string WEB_UPDATE_RATE { get; set; }

        public string WEB_UPDATE_ACTIVE { get; set; }

        public string PLANT_DESIGNATION_A { get; set; }

        public string LOCAL_DESIGNATION_A { get; set; }

        public string DPC2_MODE { get; set; }

        public string SIMATIC_TAKEOVER { get; set; }

        public string KSS_CONNECTION { get; set; }

        public string DPC2_TIMEOUT_CONNECT { get; set; }

        public string DPC2_TIMEOUT { get; set; }

        public string DPC2_CYCLIC_MODE { get; set; }

        public string WEB_DISPLAY_CLASSES { get; set; }

        public string ETHERNET_CLOCK_SYNC_PRM { get; set; }

        public string USED_FOR_CBA { get; set; }

        public string OPT_BUSPAR { get; set; }

        public string WEB_IS_ACTIVE { get; set; }

        public string F_LOCAL_DATA_SIZE { get; set; }

        public string F_FUNCTION_BLOCK_TO_FB { get; set; }

        public string F_FUNCTION_BLOCK_FROM_FB { get; set; }

        public string F_DATA_BLOCK_TO_DB { get; set; }

        public string F_DATA_BLOCK_FROM_DB { get; set; }

        public string BASE_FOR_PROFISAFE_ADDRESSES { get; set; }

        public string TM_OB64 { get; set; }

        public string TM_OB63 { get; set; }

        public string WEB_LANGUAGES { get; set; }

        public string TM_OB62 { get; set; }

        public string TM_OB61 { get; set; }

        public string LINE_DELAY_SELECTOR { get; set; }

        public string IRT_FIBEROPTIC_TYPE { get; set; }

        public string MULTICAST_BOUNDARY { get; set; }

        public string PNDX_MODE { get; set; }

        public string PORT_LLDP_BOUNDARY { get; set; }

        public string PORT_DCP_BOUNDARY { get; set; }

        public string PORT_DOMAIN_BOUNDARY { get; set; }

        public string MRP_DOMAIN { get; set; }

        public string PORT_DEACTIVATED { get; set; }

        public string ETH_MEDIUM_RUNTIME_CHECK { get; set; }

        public string LINK_STATE_DIAG_REQUIRE { get; set; }

        public string LINE_DELAY { get; set; }

        public string LINE_COMMENT { get; set; }

        public string IRT_FIBEROPTIC_CABLETYPE { get; set; }

        public string IRT_GROUP_NR { get; set; }

        public string IRT_SYNC_WHOLE_DEVICE { get; set; }

        public string ETHERNET_MED_DUP { get; set; }

        public string IRT_PN_RATIO { get; set; }

        public string IRT_SENDCLOCK_FACTOR { get; set; }

        public string IRT_BANDWIDTH_OVERRIDE_ALLOWED { get; set; }

        public string PN_ALARM_FILTER { get; set; }

        public string GUI_HIDE { get; set; }

        public string STEP7_VERSION { get; set; }

        public string IRT_PTCP_SUBDOMAIN_ID_HASH { get; set; }

        public string EXCHANGE_WITHOUT_MMC { get; set; }

        public string PN_MIN_VERSION { get; set; }

        public string PN_RT_SENDCLOCKFAKTOR { get; set; }

        public string IRT_PTCP_SUBDOMAIN_ID_DATA { get; set; }

        public string IRT_PN_USER_RATIO { get; set; }

        public string PN_CALCULATE_MAX_IRT_LINE { get; set; }

        public string PN_MAX_IRT_LINE_DEPTH { get; set; }

        public string IRT_SYNC_FLAG { get; set; }

        public string IRT_DETERMINATION_LEVEL { get; set; }

        public string DEVICE_MUST_BE_COUPLED { get; set; }

        public string IRT_DOMAIN_NAME { get; set; }

        public string COUPLING_UID { get; set; }

        public string PRAL_NOT_SUPPORTED { get; set; }

        public string ASSET_ID { get; set; }

        public string PNIO_BGR_SLOT { get; set; }

        public string OPC_VFDS_FMS { get; set; }

        public string DP_APPL_SLOT { get; set; }

        public string CYCL_GROUPS { get; set; }

        public string DP_FLAGS { get; set; }

        public string LSAP_PROTECT_LIST { get; set; }

        public string DP_MODE_USR { get; set; }

        public string CP_DS_ROUTING_ACTIV { get; set; }

        public string DP_SLAVE_ACTIVE { get; set; }

        public string PC_TIME_SYNC { get; set; }

        public string OPC_HW_EVENT { get; set; }

        /// <summary>
        /// The property name is kept exactly as written, so any code that maps attributes to
        /// properties by name has to use this same spelling.
        /// </summary>
        public string _ATTR3_163918 { get; set; }

        public string OPC_AUTO_DIAG { get; set; }

        public string OPC_DPC1_TIMEOUT { get; set; }

        public string OPC_WATCHDOG_TIMEOUT { get; set; }

        public string OPC_REFERENCE_ACCESS { get; set; }

        public string CREATE_LDB { get; set; }

        /// <summary>
        /// Bus addresses are held as text, so nothing here rejects a non-numeric or out-of-range
        /// value; any conversion to a number is up to the caller.
        /// </summary>
        public string PROFIBUSADDRESS { get; set; }

        public string DPADDRESS { get; set; }

        public string MASTER_NAME { get; set; }

        public string DPSUBSYSTEM { get; set; }

        public string L2_ADDR_EQUI_MASTER { get; set; }

        public string DP_VERSION { get; set; }

        public string DP_MASTER_MODE { get; set; }

        public string DP_CLOCK_INT { get; set; }

        public string SLAVE_ACTIVE_PASSIVE { get; set; }

        public string DP_CLOCK_MODE { get; set; }

        public string SUBSLOT { get; set; }

        /// <summary>
        /// Stored as a string like the other addresses, so a missing value is null and an invalid
        /// one is kept unchanged.
        /// </summary>
        public string MPI_ADDRESS { get; set; }

        public string F_PARAMETER { get; set; }

        public string CAPABLE_FAILSAFE { get; set; }

        public string CBA_USAGE { get; set; }

        public string PC_CP_PARAMS_TCP { get; set; }

        public string PC_CP_PARAMS { get; set; }

        public string PNIO_DEVICE_MODE { get; set; }

        public string DEVICE_NAME { get; set; }

        public string MODULE_ADD_FLAGS { get; set; }

        public string TIME_SYNC_PASSING { get; set; }

        public string CP_FAST_SEND_RECV { get; set; }

        public string TIME_SYNC_CORRECTION { get; set; }

        public string SNDRCV_CONN_PREFIX { get; set; }

        public string TIME_SYNC_DIR { get; set; }

        public string SDB_CARRIER { get; set; }

        public string MAX_FMS_CON { get; set; }

        public string MAX_FDL_CON { get; set; }

        public string H_PROFILE { get; set; }

        public string PNIO_APPL_SLOT { get; set; }

        public string ALARM_OB_NO { get; set; }

        public string SNDRCV_DATALEN_GR240 { get; set; }

        public string CPU_NO { get; set; }

        public string ISOACTIVE { get; set; }

        public string LINKED_SUBNETNAME { get; set; }

        public string ROUTERACTIVE { get; set; }

        public string ROUTERADDRESS { get; set; }

        public string SUBNETMASK { get; set; }

        /// <summary>
        /// The IP address, subnet mask and router address are separate strings with no check that
        /// they are well formed or agree with each other.
        /// </summary>
        public string IPADDRESS { get; set; }

        public string IPACTIVE { get; set; }

        /// <summary>
        /// The MAC address is stored as given, with no normalisation of case or separators.
        /// </summary>
        public string MACADDRESS { get; set; }

        public string IOADDRESS { get; set; }

        public string CONTROLLER_NAME { get; set; }

        public string IOSUBSYSTEM { get; set; }

        public string PRODUCT_VERSION { get; set; }

        public string SLOT { get; set; }

        public string AUTOCREATED { get; set; }

        public string COMMENT { get; set; }

        public string CREATOR { get; set; }

        public string OBJECT_COPYABLE { get; set; }

        public string CAX_APP_ID { get; set; }

        /// <summary>
        /// Size and position values are strings too, so arithmetic or layout code must parse them
        /// and deal with null or malformed text itself.
        /// </summary>
        public string SIZE_Y { get; set; }

        public string SIZE_X { get; set; }

        public string POS_Y { get; set; }

        public string POS_X { get; set; }

        public string OBJECT_REMOVEABLE { get; set; }

        public string PRODUCT_TYPE { get; set; }

        public string PRODUCT_CODE { get; set; }

        /// <summary>
        /// Differs from the class name Rack only by case, which C# allows because the two names are
        /// not identical; renaming it to match the class exactly would not compile.
        /// </summary>
        public string RACK { get; set; }
        
        /// <summary>
        /// Only the collections and the parameter object are set up here; every string attribute
        /// keeps its default of null until assigned.
        /// </summary>
        public Rack()
        {
            // Starts empty rather than null, so callers can call Add straight away and an
            // enumeration of a freshly built Rack yields no items.
            InAddresses = new List<Address>();
            OutAddresses = new List<Address>();
            // Created eagerly so Parameters is non-null from the start, though its public setter
            // still lets a caller replace it with null later.
            Parameters = new RackParameter();
        }

        /// <summary>
        /// Input addresses for this rack; the list is created by the constructor, but the setter
        /// lets a caller swap in another list or null, so readers cannot rely on it being non-null
        /// after outside assignment.
        /// </summary>
        public List<Address> InAddresses { get; set; }

        /// <summary>
        /// Output addresses kept apart from the input list; nothing stops the same Address object
        /// from being placed in both lists or added twice.
        /// </summary>
        public List<Address> OutAddresses { get; set; }

        /// <summary>
        /// Holds the rack's parameter data as a single object, distinct from the string attributes
        /// above, and is shared by reference with anyone who reads it.
        /// </summary>
        public RackParameter Parameters { get; set; }
    }
}
