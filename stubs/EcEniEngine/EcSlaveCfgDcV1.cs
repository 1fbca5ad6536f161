// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The distributed-clock sync unit settings of a slave.</summary>
    public partial class EcSlaveCfgDcV1
    {
        /// <summary>How the cycle time of a sync unit is given.</summary>
        public enum ECylceTime
        {
            DISABLED,
            CUSTOM,
        }

        /// <summary>One sync unit (SYNC0/SYNC1).</summary>
        public partial class SyncUnit
        {
            /// <summary>How the cycle time is given.</summary>
            public ECylceTime Mode { get; set; }

            /// <summary>The cycle time in ns.</summary>
            public double CycleTime { get; set; }

            /// <summary>The shift time in ns.</summary>
            public double ShiftTime { get; set; }
        }
    }
}
