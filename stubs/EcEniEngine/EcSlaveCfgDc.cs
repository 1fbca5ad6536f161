// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The distributed-clock configuration of a slave.</summary>
    public partial class EcSlaveCfgDc
    {
        /// <summary>One operating mode of the slave's distributed clock.</summary>
        public partial class OpModeEntry
        {
        }
    }
}
