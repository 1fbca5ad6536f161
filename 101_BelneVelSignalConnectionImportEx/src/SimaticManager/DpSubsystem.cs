/*
 * Holds the attributes of one DpSubsystem as plain string properties, one per attribute key, plus
 * its input and output address lists and a DpSubsystemParameter object for its parameter values.
 * The constructor creates both lists and the parameter object, so a new instance can be filled by
 * adding to them without null checks. Every string attribute starts as null until it is assigned.
 * Helper.AddProperty can extend this class by writing another string property into this source
 * file, right after the line that follows the class declaration.
 */
using BelneVel.SignalConnection.ImportExportWizards.SimaticManager.Parameters;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    /// <summary>
    /// No value is parsed or checked here: numeric-looking attributes such as SLOT, POS_X or
    /// PROFIBUSADDRESS stay strings, and an attribute that is never set stays null.
    /// </summary>
    class DpSubsystem
    {
        public string PRAL_DAL_STATE { get; set; }

        public string STATUSBYTE { get; set; }

        public string CHECK_CONFIG_MODE { get; set; }

        public string ASSET_ID { get; set; }

        /// <summary>
        /// The group comments are eight separate properties declared from 8 down to 1, not a
        /// collection, so code that handles all of them has to name each one.
        /// </summary>
        public string GROUP_COMMENT_8 { get; set; }

        public string GROUP_COMMENT_7 { get; set; }

        public string GROUP_COMMENT_6 { get; set; }

        public string GROUP_COMMENT_5 { get; set; }

        public string GROUP_COMMENT_4 { get; set; }

        public string GROUP_COMMENT_3 { get; set; }

        public string GROUP_COMMENT_2 { get; set; }

        public string GROUP_COMMENT_1 { get; set; }

        public string CLSYNC_MODE { get; set; }

        public string ALARM_OB_NO { get; set; }

        public string CPU_NO { get; set; }

        public string LINKED_SUBNETNAME { get; set; }

        public string PROFIBUSADDRESS { get; set; }

        public string ISLAVE_STATUS { get; set; }

        public string DP_TYPE { get; set; }

        public string MODULE_EXCHANGE_ON_OPERATION_ENABLED { get; set; }

        public string SLAVE_ACTIVE_PASSIVE { get; set; }

        public string L2INTERNAL { get; set; }

        public string GROUP_FREEZE_BYTE { get; set; }

        public string GROUP_SYNC_BYTE { get; set; }

        public string NORMMODULE_REFERENCE { get; set; }

        public string NORMMODULE_PARAM_DATA { get; set; }

        public string RETAIN_LAST_VALUE { get; set; }

        public string SLAVE_CFG_DATA { get; set; }

        public string AUTOCREATED { get; set; }

        public string SLOT { get; set; }

        public string CIR_STATE { get; set; }

        public string PHYSICAL_INTERFACE { get; set; }

        public string MODULE_ADD_FLAGS { get; set; }

        public string GATEWAY_COMMENT { get; set; }

        public string NORMSLAVE_PARAM_DATA { get; set; }

        public string NORMSLAVE_DP_MODE { get; set; }

        public string GROUP_IDENT { get; set; }

        public string CBA_USAGE { get; set; }

        public string PDM_PARAM { get; set; }

        public string WD_ON { get; set; }

        public string PNO_IDENT_NO { get; set; }

        public string PRODUCT_TYPE { get; set; }

        public string DPADDRESS { get; set; }

        public string COMMENT { get; set; }

        public string CREATOR { get; set; }

        public string OBJECT_COPYABLE { get; set; }

        public string SUBNET_NAME { get; set; }

        public string CAX_APP_ID { get; set; }

        public string SIZE_Y { get; set; }

        public string LAST_USED_PROFIBUS_ADDR { get; set; }

        public string SIZE_X { get; set; }

        public string POS_Y { get; set; }

        public string POS_X { get; set; }

        public string OBJECT_REMOVEABLE { get; set; }

        public string GROUP_FREEZE_PROP { get; set; }

        public string GUI_HIDE { get; set; }

        public string GROUP_SYNC_PROP { get; set; }

        public string GROUP_IDENT_SUM_ALL_SLAVES { get; set; }

        public string PRODUCT_CODE { get; set; }

        public string DPSUBSYSTEM { get; set; }
        /// <summary>
        /// The public setters can still replace these three objects after construction, including
        /// with null, so the non-null guarantee holds only until a caller assigns them.
        /// </summary>
        public DpSubsystem()
        {
            InAddresses = new List<Address>();
            OutAddresses = new List<Address>();
            Parameters = new DpSubsystemParameter();
        }

        public List<Address> InAddresses { get; set; }

        public List<Address> OutAddresses { get; set; }

        public DpSubsystemParameter Parameters { get; set; }
    }
}
