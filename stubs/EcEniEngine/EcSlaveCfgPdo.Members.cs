// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    public partial class EcSlaveCfgPdo
    {
        /// <summary>The slave's sync units (index = sync unit number; the content names the cycle it runs in).</summary>
        public List<SyncUnit> SyncUnits { get; } = new List<SyncUnit> { new SyncUnit() };

        /// <summary>The slave's sync managers.</summary>
        public List<SyncManager> SyncManagers { get; } = new List<SyncManager>();

        /// <summary>Lays the variables out again from the assigned PDOs.</summary>
        public void Rebuild()
        {
            this.Variables.Build(this.pdos);
        }

        /// <summary>The kinds of a sync manager.</summary>
        public enum ESmType
        {
            Undefined = 0,
            MbxOut,
            MbxIn,
            Outputs,
            Inputs,
        }

        /// <summary>A sync unit of the slave.</summary>
        public class SyncUnit
        {
            /// <summary>The name of the cycle the unit's PDOs run in; null for the default one.</summary>
            public string Content { get; set; }
        }

        /// <summary>A sync manager of the slave.</summary>
        public class SyncManager
        {
            /// <summary>Its kind.</summary>
            public ESmType Type { get; set; }

            /// <summary>Its start address.</summary>
            public uint StartAddress { get; set; }

            /// <summary>Its default size in bytes.</summary>
            public uint DefaultSize { get; set; }
        }
    }
}
