// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The process variables of a slave.</summary>
    public partial class EcSlaveCfgVariables
    {
        /// <summary>One process variable.</summary>
        public partial class Variable
        {
        }
    }
}
