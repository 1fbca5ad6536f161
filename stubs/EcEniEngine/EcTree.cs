// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using EcEniEngine;

namespace EcCore
{
    /// <summary>A node of the bus tree: the device (master) or a slave.</summary>
    public class EcTreeEntity
    {
    }

    /// <summary>A node of the bus tree that has ports (a slave).</summary>
    public class EcTreeDevice : EcTreeEntity
    {
    }

    /// <summary>
    /// The bus tree of a device: one entry per slave telling which node and port it hangs on
    /// (its input port P0 is connected to port <see cref="Entry.TypeDataAsUint"/> of <see cref="Entry.Dst"/>).
    /// </summary>
    public class EcTree
    {
        /// <summary>The connections, one per slave.</summary>
        public List<Entry> Entries { get; } = new List<Entry>();

        /// <summary>The port number (0..3) of an ENI port name (A..D).</summary>
        public static uint PortNameToPort(EcEniSlave.SlavePort.PortName name)
        {
            return name == EcEniSlave.SlavePort.PortName.UNKNOWN ? 0u : (uint)name;
        }

        /// <summary>A sub tree holding the given slaves each on its own (no connections among them); null when there are none.</summary>
        public static EcTree BuildSubTreeOfSingleSlaves(IEnumerable<EcSlave> slaves)
        {
            var list = slaves?.ToList();
            if (list == null || list.Count == 0)
            {
                return null;
            }

            var tree = new EcTree();
            foreach (var slave in list)
            {
                tree.Entries.Add(new Entry { Src = slave, Dst = null, TypeDataAsUint = 0 });
            }

            return tree;
        }

        /// <summary>The node the slave's port leads to: for P0 its parent, for an output port the slave hung on it.</summary>
        public EcTreeEntity GetConnectedSlave(EcSlave slave, EcSlave.SlavePort.PortName port)
        {
            if (port == EcSlave.SlavePort.PortName.P0)
            {
                return this.Entries.FirstOrDefault(e => e.Src == slave)?.Dst;
            }

            var number = EcSlave.SlavePort.PortNumber(port);
            return this.Entries.FirstOrDefault(e => e.Dst == slave && e.TypeDataAsUint == number)?.Src;
        }

        /// <summary>The port of <paramref name="parent"/> that <paramref name="child"/> is connected to; null when it is not.</summary>
        public EcSlave.SlavePort GetConnectedSlavePort(EcSlave parent, EcSlave child)
        {
            var entry = this.Entries.FirstOrDefault(e => e.Src == child && e.Dst == parent);
            return entry == null ? null : parent.Ports.FirstOrDefault(p => p.IsOutput && EcSlave.SlavePort.PortNumber(p.Name) == entry.TypeDataAsUint);
        }

        internal void Connect(EcSlave slave, EcTreeEntity parent, uint port)
        {
            var entry = this.Entries.FirstOrDefault(e => e.Src == slave);
            if (entry == null)
            {
                entry = new Entry { Src = slave };
                this.Entries.Add(entry);
            }

            entry.Dst = parent;
            entry.TypeDataAsUint = port;
        }

        internal void Remove(EcSlave slave)
        {
            this.Entries.RemoveAll(e => e.Src == slave);
            foreach (var entry in this.Entries.Where(e => e.Dst == slave))
            {
                entry.Dst = null;
            }
        }

        /// <summary>One connection of the tree.</summary>
        public class Entry
        {
            /// <summary>The slave whose input port is connected.</summary>
            public EcTreeDevice Src { get; set; }

            /// <summary>The node it is connected to (the device for the first slave).</summary>
            public EcTreeEntity Dst { get; set; }

            /// <summary>The port number of <see cref="Dst"/> the connection uses.</summary>
            public uint TypeDataAsUint { get; set; }
        }
    }
}
