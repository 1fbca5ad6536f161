/*
 * Property bag for the attributes of one subnet, stored as given with no conversion or validation.
 * Every property is a string except SUBNET_TYPE. Because the class has no constructor, every
 * string starts as null until it is set.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    class Subnet
    {
        public string OPTICAL_RING { get; set; }
        /// <summary>
        /// The properties whose names start with an underscore are kept under those names as they
        /// stand; no property of this class depends on any other.
        /// </summary>
        public string _ATTR0_10000 { get; set; }
        public string _ATTR2_2118 { get; set; }
        public string _ATTR0_10005 { get; set; }
        public string _ATTR0_2197 { get; set; }
        public string _ATTR2_2192 { get; set; }
        public string _ATTR2_2119 { get; set; }
        public string _ATTR2_2190 { get; set; }
        public string _ATTR2_2172 { get; set; }
        public string _ATTR2_2191 { get; set; }
        public string _ATTR2_2173 { get; set; }
        public string _ATTR0_40978 { get; set; }
        public string _ATTR3_40968 { get; set; }
        public string _ATTR4_40967 { get; set; }
        public string _ATTR2_10046 { get; set; }
        public string _ATTR2_2176 { get; set; }
        public string _ATTR2_2180 { get; set; }
        public string _ATTR2_2179 { get; set; }
        public string _ATTR2_2171 { get; set; }
        public string _ATTR2_2164 { get; set; }
        public string _ATTR2_2163 { get; set; }
        public string _ATTR2_2162 { get; set; }
        public string _ATTR2_2161 { get; set; }
        public string _ATTR2_2169 { get; set; }
        public string _ATTR2_2170 { get; set; }
        public string _ATTR2_2168 { get; set; }
        public string _ATTR2_2167 { get; set; }
        public string _ATTR2_2196 { get; set; }
        public string _ATTR2_2147 { get; set; }
        public string _ATTR2_2134 { get; set; }
        public string _ATTR2_2116 { get; set; }
        public string _ATTR2_2174 { get; set; }
        public string _ATTR1_2123 { get; set; }
        public string _ATTR1_2122 { get; set; }
        public string _ATTR1_2121 { get; set; }
        public string _ATTR1_2181 { get; set; }
        public string _ATTR1_2108 { get; set; }
        public string _ATTR1_2112 { get; set; }
        public string _ATTR1_2111 { get; set; }
        public string _ATTR1_2109 { get; set; }
        public string _ATTR2_2157 { get; set; }
        public string _ATTR2_2156 { get; set; }
        public string _ATTR2_2155 { get; set; }
        public string _ATTR2_2158 { get; set; }
        public string _ATTR0_2165 { get; set; }
        public string _ATTR2_10029 { get; set; }
        public string _ATTR2_10028 { get; set; }
        public string _ATTR2_10027 { get; set; }
        public string _ATTR2_10026 { get; set; }
        public string _ATTR2_10025 { get; set; }
        public string _ATTR2_10024 { get; set; }
        public string _ATTR2_10023 { get; set; }
        public string _ATTR2_10022 { get; set; }
        public string _ATTR2_10021 { get; set; }
        public string _ATTR0_10020 { get; set; }
        public string _ATTR0_10045 { get; set; }
        public string _ATTR0_10042 { get; set; }
        public string _ATTR0_2199 { get; set; }
        public string _ATTR0_2184 { get; set; }
        public string _ATTR0_2182 { get; set; }
        public string _ATTR0_2160 { get; set; }
        public string _ATTR0_2166 { get; set; }
        public string _ATTR0_2154 { get; set; }
        public string _ATTR0_2153 { get; set; }
        public string _ATTR0_2152 { get; set; }
        public string _ATTR0_2151 { get; set; }
        public string _ATTR0_2150 { get; set; }
        public string _ATTR0_2149 { get; set; }
        public string _ATTR0_2148 { get; set; }
        public string _ATTR0_2131 { get; set; }
        public string _ATTR0_2113 { get; set; }
        public string _ATTR0_2110 { get; set; }
        public string _ATTR0_2106 { get; set; }
        public string _ATTR0_2104 { get; set; }
        public string _ATTR0_2101 { get; set; }
        /// <summary>
        /// The only typed property: as an enum it starts at the enum's zero value, not null, when
        /// never assigned.
        /// </summary>
        public SubnetType SUBNET_TYPE { get; set; }
        public string SUBNET_NAME { get; set; }
        public string CREATOR { get; set; }
        public string COMMENT { get; set; }
        public string NET_ID_2 { get; set; }
        public string NET_ID { get; set; }
        public string PROFIBUS_HSA { get; set; }
        public string PROFIBUS_BAUDRATE { get; set; }
        public string PROFIBUS_RETRIES { get; set; }
        public string PROFIBUS_GAP { get; set; }
        public string PROFIBUS_READY { get; set; }
        public string PROFILE_SELECTION { get; set; }
        public string NETCONFIG_ENABLE { get; set; }
        public string NETCONFIG_AKTIV { get; set; }
        public string NETCONFIG_PASSIV { get; set; }
        public string NETCONFIG_XYZ { get; set; }
        public string CNT_ACT_NODES { get; set; }
        public string CNT_PAS_NODES { get; set; }
        public string CNT_XYZ_NODES { get; set; }
        public string OLM_CONFIG_ENABLE { get; set; }
        public string AEQU_ENABLE { get; set; }
        public string BROADCAST_ENABLE { get; set; }
        public string NETCONFIG_BUSLAST { get; set; }
        public string PROFILE_OPTIMIZATION { get; set; }
        public string OPTIMIZE_TSLOT { get; set; }
        public string OPTIMIZE_CONF { get; set; }
        public string AEQU_CLOCK_ENABLE { get; set; }
        public string AEQU_CLOCK_TI { get; set; }
        public string AEQU_CLOCK_TO { get; set; }
        public string AEQU_DP_BASE { get; set; }
        public string AEQU_SLAVE_BASE { get; set; }
        public string AEQU_CLOCK_TI_MIN { get; set; }
        public string AEQU_CLOCK_TO_MIN { get; set; }
        public string AEQU_CLOCK_DP_MAX { get; set; }
        public string AEQU_CLOCK_TITO_MIN { get; set; }
        public string AEQU_CLOCK_DP_MIN { get; set; }
        public string AEQU_PROFILE { get; set; }
        public string CNT_OLM { get; set; }
        public string CNT_REPEATER { get; set; }
        public string CU_WIRE_LENGTH { get; set; }
        public string LWL_WIRE_LENGTH { get; set; }
        public string PROFIBUS_TQUI { get; set; }
        public string PROFIBUS_IDLE1 { get; set; }
        public string PROFIBUS_IDLE2 { get; set; }
        public string PROFIBUS_TSL { get; set; }
        public string DLG_TSL_INIT { get; set; }
        public string TSET { get; set; }
        public string MIN_TSDR { get; set; }
        public string MAX_TSDR { get; set; }
        public string AEQU_PAUSE_TIME { get; set; }
        public string PROFIBUS_TTR { get; set; }
        public string WATCHDOG { get; set; }
        public string MIN_SLAVE { get; set; }
        public string TTR_SLAVE_INT { get; set; }
        public string DLG_CNT_REPEATER { get; set; }
        public string DLG_CU_WIRE_LENGTH { get; set; }
        public string DLG_CNT_OLM { get; set; }
        public string DLG_LWL_WIRE_LENGTH { get; set; }
        public string AEQU_PG_CNT { get; set; }
        public string AEQU_MASTER_TIME_INP { get; set; }
        public string AEQU_PG_TIME_INP { get; set; }
        public string AEQU_DP_TIME_INP { get; set; }
        public string DDB_TIME_PCI { get; set; }
        public string TTH_STD { get; set; }
        public string TAEQ_STD { get; set; }
        public string AEQU_TDE { get; set; }
        public string NET_CIR_LOCKED { get; set; }
        public string TIME_SHORTCUT_OUTOF_RING { get; set; }
        /// <summary>
        /// The variants ending in _V5SP3 are separate properties; nothing here keeps them in step
        /// with their counterparts without the suffix.
        /// </summary>
        public string TIME_SHORTCUT_OUTOF_RING_V5SP3 { get; set; }
        public string TIME_SHORTCUT_IN_RING { get; set; }
        public string TIME_SHORTCUT_IN_RING_V5SP3 { get; set; }
        public string BUSPROFILE_INTERVAL { get; set; }
        public string BUSPROFILE_INTERVAL_V5SP3 { get; set; }
        public string RETRY_IMMEDIATE { get; set; }
        public string DCI_COUNTER { get; set; }
        public string NONCYCLIC_REQUEST_CTR { get; set; }
        public string NONCYCLIC_REQUEST_CTR_DIAG2 { get; set; }
    }
}
