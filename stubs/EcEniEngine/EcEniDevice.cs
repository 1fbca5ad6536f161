// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using EcCore;

namespace EcEniEngine
{
    /// <summary>A device as it stands in an ENI file.</summary>
    public partial class EcEniDevice
    {
        /// <summary>The bus tree of a device by station addresses: which slave hangs on which port of which.</summary>
        public class EniDeviceTree
        {
            /// <summary>The connections in bus order.</summary>
            public List<Entry> Entries { get; } = new List<Entry>();

            /// <summary>The tree of a device; null for none.</summary>
            public static EniDeviceTree FromEcDevice(EcDevice device)
            {
                if (device == null)
                {
                    return null;
                }

                var tree = new EniDeviceTree();
                foreach (var slave in device.ProcessImage.GetSlavesInBusOrder())
                {
                    var entry = device.Tree.Entries.FirstOrDefault(e => e.Src == slave);
                    tree.Entries.Add(new Entry
                    {
                        SlaveAddress = slave.Address,
                        ParentAddress = (entry?.Dst as EcSlave)?.Address ?? 0,
                        Port = entry?.TypeDataAsUint ?? 0,
                    });
                }

                return tree;
            }

            /// <summary>True for a tree of the same connections.</summary>
            public override bool Equals(object obj)
            {
                return obj is EniDeviceTree other
                    && this.Entries.OrderBy(e => e.SlaveAddress).SequenceEqual(other.Entries.OrderBy(e => e.SlaveAddress));
            }

            /// <summary>A hash of the connections.</summary>
            public override int GetHashCode()
            {
                return this.Entries.OrderBy(e => e.SlaveAddress).Aggregate(17, (h, e) => (h * 31) + e.GetHashCode());
            }

            /// <summary>One connection: the slave's input on port <see cref="Port"/> of the parent (0: the master).</summary>
            public class Entry
            {
                /// <summary>The slave's station address.</summary>
                public uint SlaveAddress { get; set; }

                /// <summary>The parent's station address; 0 for the master.</summary>
                public uint ParentAddress { get; set; }

                /// <summary>The parent's port number.</summary>
                public uint Port { get; set; }

                /// <summary>True for the same connection.</summary>
                public override bool Equals(object obj)
                {
                    return obj is Entry other && other.SlaveAddress == this.SlaveAddress && other.ParentAddress == this.ParentAddress && other.Port == this.Port;
                }

                /// <summary>A hash of the connection.</summary>
                public override int GetHashCode()
                {
                    return (int)((this.SlaveAddress * 397) ^ (this.ParentAddress * 31) ^ this.Port);
                }
            }
        }
    }
}
