namespace BelneVel.Dtms.Common.Interfaces.EtherCat.DistributedClock
{
    using System.Collections.Generic;

    /// <summary>
    /// The distributed-clock settings of an EtherCAT slave: the chosen operating mode and the
    /// modes the slave offers.
    /// </summary>
    public interface IDistributedClock
    {
        bool IsReferenceClock { get; set; }

        IDistributedClockOpMode OpMode { get; set; }

        IEnumerable<IDistributedClockOpMode> OpModes { get; set; }

        string Hash { get; set; }
    }
}
