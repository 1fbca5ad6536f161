// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The modules and slots of a modular slave (MDP).</summary>
    public partial class EcSlaveCfgMdp
    {
        /// <summary>A slot of the slave.</summary>
        public partial class Slot
        {
        }

        /// <summary>A module a slot can take.</summary>
        public partial class Module
        {
        }

        /// <summary>An entry of a module.</summary>
        public partial class ModuleEntry
        {
        }

        /// <summary>The module placed in a slot.</summary>
        public partial class SlotModule
        {
        }
    }
}
