namespace BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock
{
    /// <summary>
    /// A sync unit (SYNC0/SYNC1 interrupt) of a distributed-clock operating mode; times in ns.
    /// </summary>
    public interface IDistributedClockSyncUnit
    {
        bool Enabled { get; set; }

        double CycleTime { get; set; }

        double ShiftTime { get; set; }
    }
}
