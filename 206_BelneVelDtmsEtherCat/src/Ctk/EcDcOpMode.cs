/*
 * Data object for one distributed-clock op mode: its two sync units, latch flags, sync-impulse
 * switch and whether it is predefined. IsUserDefined is always the negation of IsPreDefined, and
 * the display-name attributes bind properties to localized UI labels.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcDcOpMode : IDistributedClockOpMode
    {
        #region Constructors
        /// <summary>
        /// Both sync units exist from construction, so EcDc can read SyncUnit0 and SyncUnit1
        /// without creating them.
        /// </summary>
        public EcDcOpMode()
        {
            this.SyncUnit0 = new EcDcSync0Unit();
            this.SyncUnit1 = new EcDcSync1Unit();
        }
        #endregion

        #region IDistributedClockOpMode implementation
        [LocalizedDisplayName("ecat_ui_latch0", typeof(EtherCatDtmResources))]
        public ushort AssignActivate { get; set; }
        public string Description { get; set; }
        public bool IsPreDefined { get; set; }
        public bool IsUserDefined { get { return !this.IsPreDefined; } }
        [LocalizedDisplayName("ecat_ui_latch0", typeof(EtherCatDtmResources))]
        public bool Latch0Enabled { get; set; }
        [LocalizedDisplayName("ecat_ui_latch1", typeof(EtherCatDtmResources))]
        public bool Latch1Enabled { get; set; }
        public string Name { get; set; }
        [LocalizedDisplayName("ecat_ui_sync0Enable", typeof(EtherCatDtmResources))]
        public IDistributedClockSyncUnit SyncUnit0 { get; set; }
        [LocalizedDisplayName("ecat_ui_sync1Enable", typeof(EtherCatDtmResources))]
        public IDistributedClockSyncUnit SyncUnit1 { get; set; }
        [LocalizedDisplayName("ecat_ui_assignSyncImpulse", typeof(EtherCatDtmResources))]
        public bool UseSyncUnits { get; set; }

        /// <summary>
        /// Prefers Description and falls back to Name only when Description is null; an empty
        /// Description is still returned.
        /// </summary>
        public override string ToString()
        {
            return this.Description ?? this.Name;
        }
        #endregion
    }
}
