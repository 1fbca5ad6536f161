// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The ADS-over-EtherCAT configuration of a slave.</summary>
    public partial class EcSlaveCfgAoe
    {
        /// <summary>An AoE init command.</summary>
        public partial class InitCmd
        {
        }
    }
}
