namespace BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock
{
    /// <summary>
    /// One distributed-clock operating mode of a slave with its two sync units.
    /// </summary>
    public interface IDistributedClockOpMode
    {
        ushort AssignActivate { get; set; }

        string Description { get; set; }

        bool IsPreDefined { get; set; }

        bool IsUserDefined { get; }

        bool Latch0Enabled { get; set; }

        bool Latch1Enabled { get; set; }

        string Name { get; set; }

        IDistributedClockSyncUnit SyncUnit0 { get; set; }

        IDistributedClockSyncUnit SyncUnit1 { get; set; }

        bool UseSyncUnits { get; set; }
    }
}
