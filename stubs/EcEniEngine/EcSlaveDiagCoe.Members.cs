// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    /// <summary>Online CoE access to a slave (SDO upload/download, object dictionary); needs the master on a bus.</summary>
    public partial class EcSlaveDiagCoe
    {
        private EcSlaveDiagCoe(EcSlave slave)
        {
            this.Slave = slave;
        }

        /// <summary>The slave.</summary>
        public EcSlave Slave { get; }

        /// <summary>The object dictionary read from the slave.</summary>
        public List<OdEntry> OdEntries { get; } = new List<OdEntry>();

        /// <summary>Online CoE access to the slave.</summary>
        public static EcSlaveDiagCoe Create(EcSlave slave)
        {
            return new EcSlaveDiagCoe(slave);
        }

        /// <summary>Reads the object dictionary; false without a connected master.</summary>
        public bool ReadOdEnties(bool readValues, bool readAll)
        {
            return this.Fail();
        }

        /// <summary>SDO upload; false without a connected master.</summary>
        public bool Read(uint ObjectIndex, uint SubObjectIndex, uint Size, bool CompleteAccess, out byte[] DataBuffer)
        {
            DataBuffer = null;
            return this.Fail();
        }

        /// <summary>SDO download; false without a connected master.</summary>
        public bool Write(uint ObjectIndex, uint SubObjectIndex, uint Size, bool CompleteAccess, byte[] DataBuffer)
        {
            return this.Fail();
        }

        private bool Fail()
        {
            this.Slave?.Device?.SetLastError(EcDevice.NotConnectedError, "No EtherCAT master connected.");
            return false;
        }

        /// <summary>An object read from the slave.</summary>
        public class OdEntry
        {
            /// <summary>The object index.</summary>
            public uint Index { get; set; }

            /// <summary>The object's name.</summary>
            public string Name { get; set; }

            /// <summary>The sub-indices read.</summary>
            public List<OdSubEntry> SubEntries { get; } = new List<OdSubEntry>();
        }

        /// <summary>A sub-index read from the slave.</summary>
        public class OdSubEntry
        {
            /// <summary>The sub-index.</summary>
            public uint SubIndex { get; set; }

            /// <summary>The name.</summary>
            public string Name { get; set; }

            /// <summary>The value read, as text.</summary>
            public string ValueAsString { get; set; }
        }
    }
}
