// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    /// <summary>A configured EtherCAT device (master) with its slaves in bus order.</summary>
    public partial class EcDevice : EcTreeEntity
    {
        private readonly List<EcSlave> slaves = new List<EcSlave>();

        /// <summary>The slaves in bus order.</summary>
        public IList<EcSlave> Slaves => this.slaves.AsReadOnly();

        /// <summary>
        /// Adds a slave at the end of the bus; it gets the next station address (1001, 1002 ...)
        /// when it has none.
        /// </summary>
        public EcSlave AddSlave(string name, uint vendorId, uint productCode, uint revisionNo)
        {
            var slave = new EcSlave(this, name, vendorId, productCode, revisionNo);
            slave.Address = this.NextStationAddress;
            var parent = this.slaves.Count == 0 ? (EcTreeEntity)this : this.slaves[this.slaves.Count - 1];
            this.slaves.Add(slave);
            this.Tree.Connect(slave, parent, parent == this ? 0u : 1u);
            return slave;
        }

        /// <summary>Removes all slaves.</summary>
        public void ClearAllSlaves()
        {
            foreach (var slave in this.slaves)
            {
                slave.Device = null;
            }

            this.slaves.Clear();
            this.Tree.Entries.Clear();
        }
    }
}
