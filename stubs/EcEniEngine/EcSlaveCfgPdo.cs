// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The process data objects (PDOs) configured for a slave.</summary>
    public partial class EcSlaveCfgPdo
    {
        /// <summary>One PDO with its entries.</summary>
        public partial class Pdo
        {
        }

        /// <summary>One entry (variable) of a PDO.</summary>
        public partial class PdoEntry
        {
        }
    }
}
