// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    /// <summary>The distributed-clock configuration of a slave.</summary>
    public partial class EcSlaveCfgDc
    {
        /// <summary>The operating modes of the slave's clock (from its ESI device and user defined).</summary>
        public List<OpModeEntry> OpModes { get; } = new List<OpModeEntry>();

        /// <summary>One operating mode of the slave's distributed clock.</summary>
        public partial class OpModeEntry
        {
            /// <summary>The name of the mode (e.g. DC, FreeRun).</summary>
            public string Name { get; set; }

            /// <summary>The description shown for the mode.</summary>
            public string Description { get; set; }

            /// <summary>Whether the user defined the mode rather than the ESI file.</summary>
            public bool IsUserDefined { get; set; }
        }
    }
}
