using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    /// <summary>
    /// Represents the configuration data for a sync 0 interrupt.
    /// </summary>
    public class EcDcSync0Unit : IDistributedClockSyncUnit
    { 
        /// <summary>
        /// Specifies if sync 0 is enabled (true) or disabled (false).
        /// </summary>
        [LocalizedDisplayName("ecat_ui_sync0Enable", typeof(EtherCatDtmResources))]
        public bool Enabled
        {
            // Stored only; nothing shown here checks it against the cycle or shift time.
            get; set;
        }

        /// <summary>
        /// Specifies the cycle time of sync 0 interrupt in ns.
        /// </summary>
        [LocalizedDisplayName("ecat_ui_sync0CycleTime", typeof(EtherCatDtmResources))]
        public double CycleTime
        {
            // Value is in nanoseconds as a double, so callers converting to integer ticks must
            // round themselves; no range is enforced here.
            get; set;
        }

        /// <summary>
        /// Specifies the shift time of sync 0 interrupt in ns.
        /// </summary>
        [LocalizedDisplayName("ecat_ui_sync0ShiftTime", typeof(EtherCatDtmResources))]
        public double ShiftTime
        {
            // May be negative or larger than the cycle time; no range is enforced here.
            get; set;
        }
    }
}
