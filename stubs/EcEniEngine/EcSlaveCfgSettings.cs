// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings;

namespace EcCore
{
    /// <summary>The identification checks of a slave at start-up.</summary>
    public class EcSlaveCfgSettings
    {
        /// <summary>The current settings.</summary>
        public SlaveSettings Settings { get; private set; } = new SlaveSettings();

        /// <summary>Takes the settings.</summary>
        public void Write(SlaveSettings settings, bool notify)
        {
            this.Settings = settings;
        }

        /// <summary>The checks.</summary>
        public class SlaveSettings
        {
            /// <summary>Check the vendor id.</summary>
            public bool CheckVendorId { get; set; } = true;

            /// <summary>Check the product code.</summary>
            public bool CheckProductCode { get; set; } = true;

            /// <summary>Use LRD/LWR commands instead of LRW.</summary>
            public bool UseLrdLwr { get; set; }

            /// <summary>How the revision number is checked.</summary>
            public ECheckType CheckRevisionNo { get; set; } = ECheckType.NONE;
        }
    }
}
