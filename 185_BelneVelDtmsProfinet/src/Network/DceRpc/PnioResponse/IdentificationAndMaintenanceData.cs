/*
 * Gathers identification and maintenance records IM0 through IM5 into one flat object. Each
 * ReadData overload takes one parsed record and copies its values into plain properties. It then
 * sets that record's Supported flag. A null record is ignored, leaving earlier values and the flag
 * unchanged, so the object can be filled from whichever records a device returned, in any order.
 * Calling an overload again with another record overwrites that group's values.
 */
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public class IdentificationAndMaintenanceData : IIdentificationAndMaintenanceData, IIdentificationAndMaintenanceReader,
        IIdentificationAndMaintenance0Data, IIdentificationAndMaintenance1Data, IIdentificationAndMaintenance2Data,
        IIdentificationAndMaintenance3Data, IIdentificationAndMaintenance4Data, IIdentificationAndMaintenance5Data
    {
        #region Interface Members
        #region IIdentificationAndMaintenance0Reader

        public string SoftwareRevision { get; private set; }
        public SoftwareRevisionType SoftwareRevisionType { get; private set; }
        public string HardwareRevision { get; private set; }
        public string OrderNumber { get; private set; }
        public string SerialNumber { get; private set; }
        public ushort VendorId { get; private set; }
        public string Version { get; private set; }
        public ushort ProfileId { get; private set; }
        public ushort ProfileSpecificType { get; private set; }

        public bool IM0Supported { get; private set; }

        public ushort IMSupported { get; private set; }

        /// <summary>
        /// Copies the IM0 fields, turning the firmware version, revision prefix and hardware
        /// revision into their own representations. It also keeps the record's own IM_Supported
        /// word in IMSupported.
        /// </summary>
        public void ReadData(IdentificationAndMaintenance0 im0)
        {
            if (im0 == null)
            {
                return;
            }
            SoftwareRevision = im0.GetFirmwareVersion();
            SoftwareRevisionType = im0.IM_Software_Revision.SWRevisionPrefix;
            HardwareRevision = im0.IM_Hardware_Revision.ToString();
            OrderNumber = im0.OrderID;
            SerialNumber = im0.IM_Serial_Number;
            VendorId = im0.VendorID;
            Version = im0.IM_Version;
            ProfileId = im0.IM_Profile_ID;
            ProfileSpecificType = im0.IM_Profile_Specific_Type;
            IMSupported = im0.IM_Supported;
            // Set only after a non-null IM0 record, so a false value means no IM0 record has been
            // read into this object.
            IM0Supported = true;

        }

        #endregion

        #region IIdentificationAndMaintenance1Reader
        public string Location { get; private set; }
        public string Function { get; private set; }

        public bool IM1Supported { get; private set; }

        public void ReadData(IdentificationAndMaintenance1 im1)
        {
            if (im1 == null)
            {
                return;
            }
            // Removes surrounding whitespace from the tag strings before storing them; IM2, IM3
            // and IM4 do the same with their strings.
            Location = im1.IM_Tag_Location.Trim();
            Function = im1.IM_Tag_Function.Trim();
            IM1Supported = true;
        }
        #endregion

        #region IIdentificationAndMaintenance2Reader

        public string InstallationDate { get; private set; }

        public bool IM2Supported { get; private set; }

        public void ReadData(IdentificationAndMaintenance2 im2)
        {
            if (im2 != null)
            {
                InstallationDate = im2.IM_Date.Trim();
                IM2Supported = true;
            }
        }
        #endregion

        #region IIdentificationAndMaintenance3Reader

        public string Description { get; private set; }

        public bool IM3Supported { get; private set; }

        public void ReadData(IdentificationAndMaintenance3 im3)
        {
            if (im3 != null)
            {
                Description = im3.IM_Descriptor.Trim();
                IM3Supported = true;
            }
        }
        #endregion

        #region IIdentificationAndMaintenance4Reader

        public string Signature { get; private set; }

        public bool IM4Supported { get; private set; }

        public void ReadData(IdentificationAndMaintenance4 im4)
        {
            if (im4 != null)
            {
                Signature = im4.Signature.Trim();
                IM4Supported = true;
            }
        }
        #endregion

        #region IIdentificationAndMaintenance5Reader

        public bool IM5Supported { get; private set; }

        /// <summary>
        /// Unlike the other values, this one has a public setter, so code outside ReadData can
        /// change it after IM5 is read.
        /// </summary>
        public ushort NumberOfEntries { get; set; }

        public void ReadData(IdentificationAndMaintenance5 im5)
        {
            if (im5 != null)
            {
                // Only the entry count is taken from IM5; IM5Supported is set only when the record
                // is non-null.
                NumberOfEntries = im5.NumberOfEntries;
                IM5Supported = true;
            }
        }
        #endregion
        #endregion
    }
}
