using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.CoreUtil.Attributes;


namespace BelneVel.Dtms.EtherCat.Ctk
{
    /// <summary>
    /// Represents the a SYNC1 dc unit in the ENI.
    /// </summary>
    public class EcDcSync1Unit : IDistributedClockSyncUnit
    {
    /// <summary>
    /// Gets or sets the cycle time of the sync signal
    /// </summary>
    [LocalizedDisplayName("ecat_ui_sync1CycleTime", typeof(EtherCatDtmResources))]
    public double CycleTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether SYNC1 is enabled.
    /// </summary>
    [LocalizedDisplayName("ecat_ui_sync1Enable", typeof(EtherCatDtmResources))]
    public bool Enabled { get; set; }

    /// <summary>
    /// Gets or sets the SYNC1 shift time. That is the time between the sync signals for SM2 and SYNC1.
    /// </summary>
    [LocalizedDisplayName("ecat_ui_sync1ShiftTime", typeof(EtherCatDtmResources))]
    public double ShiftTime { get; set; }
  }
}
