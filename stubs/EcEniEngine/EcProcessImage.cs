// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using EcEniEngine;

namespace EcCore
{
    /// <summary>The process image of a device: its slaves in bus order and the reference clock.</summary>
    public class EcProcessImage
    {
        private readonly EcDevice device;

        internal EcProcessImage(EcDevice device)
        {
            this.device = device;
        }

        /// <summary>The device.</summary>
        public EcDevice GetDevice()
        {
            return this.device;
        }

        /// <summary>The slaves in bus order: depth first through the tree from the device, ports in order.</summary>
        public IEnumerable<EcSlave> GetSlavesInBusOrder()
        {
            var result = new List<EcSlave>();
            this.Visit(this.device, result);
            result.AddRange(this.device.Slaves.Where(s => !result.Contains(s)));
            return result;
        }

        /// <summary>The first slave in bus order with DC; null when none has it.</summary>
        public EcSlave GetReferenceClock()
        {
            return this.GetSlavesInBusOrder().FirstOrDefault(s => s.IsSupportedByEniSlave(EcEniSlave.EFeature.Dc));
        }

        /// <summary>Connects the slaves as the given tree has them (by station address).</summary>
        public void RebuildDeviceTree(EcEniDevice.EniDeviceTree tree)
        {
            foreach (var entry in tree.Entries)
            {
                var slave = this.device.Slaves.FirstOrDefault(s => s.Address == entry.SlaveAddress);
                if (slave == null)
                {
                    continue;
                }

                var parent = entry.ParentAddress == 0 ? (EcTreeEntity)this.device : this.device.Slaves.FirstOrDefault(s => s.Address == entry.ParentAddress);
                if (parent != null)
                {
                    this.device.Tree.Connect(slave, parent, entry.Port);
                }
            }

            this.device.UpdateProcessImage();
        }

        private void Visit(EcTreeEntity node, List<EcSlave> result)
        {
            foreach (var entry in this.device.Tree.Entries.Where(e => e.Dst == node).OrderBy(e => e.TypeDataAsUint).ToList())
            {
                if (entry.Src is EcSlave slave && !result.Contains(slave))
                {
                    result.Add(slave);
                    this.Visit(slave, result);
                }
            }
        }
    }
}
