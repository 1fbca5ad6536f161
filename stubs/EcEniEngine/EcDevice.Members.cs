// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using EcEniEngine;

namespace EcCore
{
    public partial class EcDevice
    {
        /// <summary>The error code set when an online job finds no connected master.</summary>
        public const uint NotConnectedError = 0x9811000A;

        /// <summary>A device of no application instance.</summary>
        public EcDevice()
            : this(null, new EcEmi())
        {
        }

        internal EcDevice(EcAppInstance appInstance, EcEmi emi)
        {
            this.AppInstance = appInstance;
            this.Emi = emi ?? new EcEmi();
            this.ProcessImage = new EcProcessImage(this);
        }

        /// <summary>Raised for notifications of the master (e.g. cyclic frame errors).</summary>
        public event EventHandler<GenericNotificationEventArgs> GenericNotificationEvent;

        /// <summary>The application instance the device belongs to.</summary>
        public EcAppInstance AppInstance { get; internal set; }

        /// <summary>The master's EMI properties (master and remote system groups).</summary>
        public EcEmi Emi { get; }

        /// <summary>The bus tree (which slave hangs on which port).</summary>
        public EcTree Tree { get; } = new EcTree();

        /// <summary>The process image and bus order of the device.</summary>
        public EcProcessImage ProcessImage { get; }

        /// <summary>The master settings (mode, cyclic tasks).</summary>
        public EcDeviceCfgSettings SettingsData { get; } = new EcDeviceCfgSettings();

        /// <summary>The hot-connect groups.</summary>
        public EcDeviceCfgGroups GroupsData { get; } = new EcDeviceCfgGroups();

        /// <summary>The cyclic tasks and their sync unit pairs.</summary>
        public EcDeviceCfgCyclicTasks CyclicTasksData { get; } = new EcDeviceCfgCyclicTasks();

        /// <summary>The slaves hanging directly on the device.</summary>
        public IEnumerable<EcSlave> Children => this.Tree.Entries.Where(e => e.Dst == this).Select(e => e.Src).OfType<EcSlave>();

        /// <summary>The next free station address (1001 and up).</summary>
        public uint NextStationAddress
        {
            get
            {
                uint address = 1001;
                while (this.slaves.Any(s => s.Address == address))
                {
                    address++;
                }

                return address;
            }
        }

        /// <summary>The code of the last error of an online job.</summary>
        public uint LastErrorCode { get; private set; }

        /// <summary>The text of the last error of an online job.</summary>
        public string LastErrorText { get; private set; } = string.Empty;

        /// <summary>True while connected to a master (never here: no master runtime).</summary>
        public bool IsConnected { get; private set; }

        internal void SetLastError(uint code, string text)
        {
            this.LastErrorCode = code;
            this.LastErrorText = text;
        }

        /// <summary>Removes a slave; the slaves behind it move to its parent.</summary>
        public bool RemoveSlave(EcSlave slave, bool notify)
        {
            if (!this.slaves.Remove(slave))
            {
                return false;
            }

            var entry = this.Tree.Entries.FirstOrDefault(e => e.Src == slave);
            foreach (var child in this.Tree.Entries.Where(e => e.Dst == slave))
            {
                child.Dst = entry?.Dst ?? this;
                child.TypeDataAsUint = entry?.TypeDataAsUint ?? 0;
            }

            this.Tree.Entries.RemoveAll(e => e.Src == slave);
            this.GroupsData.Groups.RemoveAll(g => g.Members.Contains(slave.UniqueId));
            slave.Device = null;
            this.UpdateDependencies(notify);
            return true;
        }

        /// <summary>Puts a new slave in the place of an old one (same position, address and connections); null when the old one is not here.</summary>
        public EcSlave ReplaceSlave(EcSlave oldSlave, EcSlave newSlave, uint uniqueId, bool notify)
        {
            var index = this.slaves.IndexOf(oldSlave);
            if (index < 0 || newSlave == null)
            {
                return null;
            }

            this.slaves[index] = newSlave;
            newSlave.Device = this;
            newSlave.Address = oldSlave.Address;
            foreach (var entry in this.Tree.Entries)
            {
                if (entry.Src == oldSlave)
                {
                    entry.Src = newSlave;
                }

                if (entry.Dst == oldSlave)
                {
                    entry.Dst = newSlave;
                }
            }

            oldSlave.Device = null;
            this.UpdateDependencies(notify);
            return newSlave;
        }

        /// <summary>Creates a slave of the identity (from the ESI cache) and adds it; null when no ESI device has that identity and <paramref name="allowUnknown"/> is false.</summary>
        public EcSlave CreateSlave(uint vendorId, uint productCode, uint revisionNo, bool allowUnknown)
        {
            var esi = EcEsiManager.FindCachedDevice(vendorId, productCode, revisionNo);
            if (esi == null && !allowUnknown)
            {
                return null;
            }

            var slave = this.AddSlave(esi?.Name ?? "Slave", vendorId, productCode, revisionNo);
            return slave;
        }

        /// <summary>Rebuilds what follows from the configuration (each slave's variables, the process image).</summary>
        public void UpdateDependencies(bool notify)
        {
            foreach (var slave in this.slaves)
            {
                slave.PdosData.Rebuild();
            }

            this.UpdateProcessImage();
        }

        /// <summary>The ways the slaves (a sub tree) can hang on the parent: one per free output port of it.</summary>
        public IList<PortConnection> GetPossiblePortConnections(EcSlave parent, IList<EcSlave> slaves, EcTree subTree, bool all)
        {
            var result = new List<PortConnection>();
            foreach (var port in parent.Ports.Where(p => p.IsOutput))
            {
                var connected = this.Tree.GetConnectedSlave(parent, port.Name) as EcTreeDevice;
                var connection = new PortConnection { InputPort = new PortInfo { Slave = parent, PortName = port.Name } };
                if (connected != null)
                {
                    connection.OutputPorts.Add(new PortInfo { Slave = connected, PortName = EcSlave.SlavePort.PortName.P0 });
                }

                result.Add(connection);
            }

            return result;
        }

        /// <summary>Sets the master up for a generated PreOp ENI; false without a master runtime.</summary>
        public bool ConfigureMasterForGenPreopEni()
        {
            return this.NotConnected();
        }

        /// <summary>Connects to the master runtime given in the EMI's remote system group; there is none here, so it fails.</summary>
        public bool Connect()
        {
            this.IsConnected = false;
            this.SetLastError(NotConnectedError, string.Format("No EtherCAT master answers at {0}:{1}.", this.Emi.RemoteSystemGrp["IPAddress"].Value, this.Emi.RemoteSystemGrp["Port"].Value));
            return false;
        }

        /// <summary>Ends the connection.</summary>
        public void Disconnect()
        {
            this.IsConnected = false;
        }

        /// <summary>The master's state; Undefined when not connected.</summary>
        public EcEtherCatState GetMasterState()
        {
            return EcEtherCatState.Undefined;
        }

        /// <summary>The check sum of the configuration the master runs; 0 when not connected.</summary>
        public uint GetConfigCheckSum()
        {
            return 0;
        }

        /// <summary>True when the connected master's version is below the given one (a.b.c.d); true when not connected and <paramref name="whenUnknown"/>.</summary>
        public bool IsMasterVersionSmaller(string version, bool whenUnknown)
        {
            return whenUnknown;
        }

        /// <summary>Scans the bus; fails without a connected master.</summary>
        public bool Scan(bool busScan, bool rasIsConfigured, bool keepConfig, ProjectTemplate template)
        {
            return this.NotConnected();
        }

        /// <summary>Reads the number of configured and found slaves; fails without a connected master.</summary>
        public bool ReadSlaveCount(out int localSlaveCount, out int discoveredSlaveCount)
        {
            localSlaveCount = this.slaves.Count;
            discoveredSlaveCount = 0;
            return this.NotConnected();
        }

        /// <summary>Reads the bus configuration from the master; fails without a connected master.</summary>
        public bool ReadBusConfig(bool readPdos, bool readEeprom, bool keepNames)
        {
            return this.NotConnected();
        }

        /// <summary>Reads only the bus topology from the master; fails without a connected master.</summary>
        public bool ReadBusConfigOnly()
        {
            return this.NotConnected();
        }

        /// <summary>The slaves whose ENI description supports MDP.</summary>
        public uint CountSlavesWithMdpSupport()
        {
            return (uint)this.slaves.Count(s => s.IsSupportedByEniSlave(EcEniSlave.EFeature.Mdp));
        }

        /// <summary>The slaves whose PDOs are uploaded from the slave (none configured offline).</summary>
        public uint CountSlavesWithAutoPdoUploadSupport()
        {
            return 0;
        }

        private bool NotConnected()
        {
            if (!this.IsConnected)
            {
                this.SetLastError(NotConnectedError, "No EtherCAT master connected.");
            }

            return false;
        }

        /// <summary>A template of a project the scan fills.</summary>
        public class ProjectTemplate
        {
        }

        /// <summary>A possible connection of a sub tree to a slave.</summary>
        public class PortConnection
        {
            /// <summary>The port of the parent the sub tree's input hangs on.</summary>
            public PortInfo InputPort { get; set; }

            /// <summary>The slaves already on that port that would move behind the sub tree.</summary>
            public List<PortInfo> OutputPorts { get; } = new List<PortInfo>();
        }

        /// <summary>A port of a slave.</summary>
        public class PortInfo
        {
            /// <summary>The slave.</summary>
            public EcTreeDevice Slave { get; set; }

            /// <summary>The port.</summary>
            public EcSlave.SlavePort.PortName PortName { get; set; }
        }
    }
}
