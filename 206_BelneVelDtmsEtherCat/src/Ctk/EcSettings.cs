using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    /// <summary>
    /// This object represents the data of the "General Settings" section of the
    /// EtherCAT-DTM-DLL.
    /// </summary>
    [LocalizedCategory("ecat_ui_General", typeof(EtherCatDtmResources))]
    public class EcSettings : IEtherCatGeneralSettings
    {
        /// <summary>
        /// Specifies whether slave product codes are checked for validity against the corresponding entry in the ENI file (true) or not (false).
        /// </summary>
        [LocalizedDisplayName("ecat_ui_CheckProductCode", typeof(EtherCatDtmResources))]
        public bool CheckProductCode
        {
            // False disables the check entirely; no ENI comparison for product codes is made then.
            get; set;
        }

        /// <summary>
        /// Specifies how slave revision numbers are checked against the corresponding entry in the ENI file.
        /// </summary>
        [LocalizedDisplayName("ecat_ui_CheckRevision", typeof(EtherCatDtmResources))]
        public ECheckType CheckRevisionNumber
        {
            // Unlike the vendor and product checks, this takes a check type rather than a plain
            // on/off flag.
            get; set;
        }

        /// <summary>
        /// Specifies whether slave vendor ids are checked for validity against the corresponding entry in the ENI file (true) or not (false).
        /// </summary>
        [LocalizedDisplayName("ecat_ui_CheckVendor", typeof(EtherCatDtmResources))]
        public bool CheckVendorId
        {
            get; set;
        }
        /// <summary>
        /// Specifies whether slave serial numbers are checked for validity against the corresponding entry in the ENI file (true) or not (false).
        /// </summary>
        /// <remarks>This methode is no longer used and is not part of the General-Settings-UI.</remarks>
        [System.Obsolete("not used any more for UI - General Settings")]
        public bool CheckSerialNo
        {
            // Still kept as a property so existing serialized settings keep a place for the value.
            get; set;
        }

        /// <summary>
        /// This property is used for backward compability in case of EcsHwV1 sample project
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// Specifies whether LRD/LWR commands shall be used instead of NRD and NWR commands.
        /// </summary>
        public bool UseLrdLwr
        {
            // Has no localized display name, so it is not shown with the localized general
            // settings.
            get; set;
        }
    }
}
