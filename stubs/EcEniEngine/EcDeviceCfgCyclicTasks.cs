// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    /// <summary>The sync units of the master's cyclic tasks and which slave sync unit each one runs.</summary>
    public class EcDeviceCfgCyclicTasks
    {
        /// <summary>The master's sync units.</summary>
        public List<uint> MasterSyncUnits { get; private set; } = new List<uint> { 0 };

        /// <summary>The pairs of slave sync unit and master sync unit.</summary>
        public List<SyncUnitPair> SyncUnitPairs { get; private set; } = new List<SyncUnitPair>();

        /// <summary>Takes the sync units and pairs.</summary>
        public void Write(List<uint> masterSyncUnits, List<SyncUnitPair> pairs, bool notify)
        {
            this.MasterSyncUnits = masterSyncUnits;
            this.SyncUnitPairs = pairs;
        }

        /// <summary>A slave sync unit run by a master sync unit.</summary>
        public class SyncUnitPair
        {
            /// <summary>The station address of the slave.</summary>
            public uint SlaveAddress { get; set; }

            /// <summary>The slave's sync unit.</summary>
            public uint SlaveSu { get; set; }

            /// <summary>The master's sync unit (0 = the default task).</summary>
            public uint SyncUnit { get; set; }
        }
    }
}
