// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using EcEniEngine;

namespace EcCore
{
    public partial class EcSlave : EcTreeDevice
    {
        private readonly HashSet<EFeature> features = new HashSet<EFeature>();
        private List<SlavePort> ports;
        private EcEniSlave eniSlave;

        /// <summary>The description of the slave's ESI device (its name when the ESI gives none).</summary>
        public string Description { get; set; }

        /// <summary>The slave as the ENI describes it (identity, ports, features, vendor specific data).</summary>
        public EcEniSlave EniSlave
        {
            get => this.eniSlave ?? (this.eniSlave = EcEsiManager.FindCachedDevice(this.VendorId, this.ProductCode, this.RevisionNo)?.ToEniSlave() ?? new EcEniSlave(this.VendorId, this.ProductCode, this.RevisionNo));
            set
            {
                this.eniSlave = value;
                this.ports = null;
            }
        }

        /// <summary>The ports of the slave: input P0 and the outputs the ENI slave has (B, C, D).</summary>
        public IList<SlavePort> Ports
        {
            get
            {
                if (this.ports == null)
                {
                    this.ports = new List<SlavePort>();
                    var eniPorts = this.EniSlave.Ports;
                    var portNames = new[] { SlavePort.PortName.P0, SlavePort.PortName.P1, SlavePort.PortName.P2, SlavePort.PortName.P3 };
                    for (var i = 0; i < eniPorts.Count && i < portNames.Length; i++)
                    {
                        this.ports.Add(new SlavePort(this, portNames[i], eniPorts[i].Type == EcEniSlave.SlavePort.PhysicsType.EBus ? SlavePort.PortType.EBus : SlavePort.PortType.Ethernet));
                    }
                }

                return this.ports;
            }
        }

        /// <summary>The CoE configuration (object dictionary and init commands).</summary>
        public EcSlaveCfgCoe CoeData { get; } = new EcSlaveCfgCoe();

        /// <summary>The AoE configuration (net id and init commands).</summary>
        public EcSlaveCfgAoe AoeData { get; } = new EcSlaveCfgAoe();

        /// <summary>The modules and slots of a modular slave.</summary>
        public EcSlaveCfgMdp MdpData { get; } = new EcSlaveCfgMdp();

        /// <summary>The identification checks of the slave.</summary>
        public EcSlaveCfgSettings SettingsData { get; } = new EcSlaveCfgSettings();

        /// <summary>True when the slave supports the feature (set by the user or found online).</summary>
        public bool IsSupported(EFeature feature)
        {
            return this.features.Contains(feature);
        }

        /// <summary>Marks a feature as supported; SdoInfo and NoSdoInfo exclude each other.</summary>
        public void SetSupported(EFeature feature)
        {
            if (feature == EFeature.SdoInfo)
            {
                this.features.Remove(EFeature.NoSdoInfo);
            }
            else if (feature == EFeature.NoSdoInfo)
            {
                this.features.Remove(EFeature.SdoInfo);
            }

            this.features.Add(feature);
        }

        /// <summary>True when the slave's ENI description has the feature.</summary>
        public bool IsSupportedByEniSlave(EcEniSlave.EFeature feature)
        {
            return this.EniSlave.Features.Contains(feature);
        }

        /// <summary>Asks the slave online whether it gives SDO information; false without a connected master.</summary>
        public bool IsSdoInfoSupported()
        {
            return this.Device != null && this.Device.IsConnected && this.IsSupported(EFeature.SdoInfo);
        }

        /// <summary>Rebuilds the parts that follow from the slave's configuration (variables from the assigned PDOs, process image).</summary>
        public void UpdateSlaveDependencies(bool notify)
        {
            this.PdosData.Rebuild();
            this.Device?.UpdateProcessImage();
        }

        /// <summary>True when the slaves can be copied behind this slave: it has a free output port.</summary>
        public bool CanCopySlaves(IList<EcSlave> slaves)
        {
            return this.Device != null && slaves != null && slaves.Count > 0 && this.FreeOutputPorts().Any();
        }

        /// <summary>Copies the slaves (identity, PDOs, settings) behind this slave at the input port's connection.</summary>
        public bool CopySlaves(IList<EcSlave> slaves, EcTree subTree, SlavePort.PortName inPortName, EcTreeDevice outSlave, SlavePort.PortName outPortName)
        {
            if (!this.CanCopySlaves(slaves))
            {
                return false;
            }

            var port = this.Ports.FirstOrDefault(p => p.Name == inPortName && p.IsOutput) ?? this.FreeOutputPorts().First();
            foreach (var slave in slaves)
            {
                var copy = this.Device.AddSlave(slave.Name, slave.VendorId, slave.ProductCode, slave.RevisionNo);
                copy.EniSlave = slave.EniSlave;
                copy.Description = slave.Description;
                copy.PdosData.WritePdos(slave.PdosData.InputPdos, false);
                copy.PdosData.WritePdos(slave.PdosData.OutputPdos, false);
                copy.SettingsData.Write(slave.SettingsData.Settings, false);
                copy.CoeData.WriteInitCmds(slave.CoeData.InitCmds.ToList(), false);
                this.Device.Tree.Connect(copy, this, SlavePort.PortNumber(port.Name));
            }

            this.Device.UpdateDependencies(false);
            return true;
        }

        /// <summary>True when the slaves can be moved behind this slave.</summary>
        public bool CanCutSlaves(IList<EcSlave> slaves)
        {
            return this.Device != null && slaves != null && slaves.All(s => s.Device == this.Device && s != this);
        }

        /// <summary>Moves the slaves to the given output port of <paramref name="target"/>.</summary>
        public bool CutSlaves(IList<EcSlave> slaves, SlavePort.PortName portName, EcSlave target, SlavePort.PortName outPortName)
        {
            if (!this.CanCutSlaves(slaves))
            {
                return false;
            }

            foreach (var slave in slaves)
            {
                this.Device.Tree.Connect(slave, target, SlavePort.PortNumber(portName));
            }

            this.Device.UpdateDependencies(false);
            return true;
        }

        /// <summary>Reads the slave's states online; false without a connected master.</summary>
        public bool GetSlaveStateByAddressFromCache(out EcEtherCatState setState, out EcEtherCatState currentState)
        {
            setState = EcEtherCatState.Undefined;
            currentState = EcEtherCatState.Undefined;
            return this.Device != null && this.Device.IsConnected;
        }

        /// <summary>The slave's current state; Undefined without a connected master.</summary>
        public EcEtherCatState GetSlaveStateByAddressFromCache()
        {
            this.GetSlaveStateByAddressFromCache(out _, out var current);
            return current;
        }

        /// <summary>Requests a state of the slave; false without a connected master.</summary>
        public bool SetSlaveStateByAddress(EcEtherCatState state)
        {
            return this.Device != null && this.Device.IsConnected;
        }

        /// <summary>Reads a file from the slave (FoE); false without a connected master.</summary>
        public bool FoeUpload(string fileName, uint maxLength, uint password, uint timeout, out byte[] dataBuffer)
        {
            dataBuffer = null;
            this.Device?.SetLastError(EcDevice.NotConnectedError, "No EtherCAT master connected.");
            return false;
        }

        /// <summary>Writes a file to the slave (FoE); false without a connected master.</summary>
        public bool FoeDownload(string fileName, byte[] dataBuffer, uint password, uint timeout)
        {
            this.Device?.SetLastError(EcDevice.NotConnectedError, "No EtherCAT master connected.");
            return false;
        }

        private IEnumerable<SlavePort> FreeOutputPorts()
        {
            return this.Ports.Where(p => p.IsOutput && this.Device.Tree.GetConnectedSlave(this, p.Name) == null);
        }

        public partial class SlavePort
        {
            internal SlavePort(EcSlave slave, PortName name, PortType type)
            {
                this.Slave = slave;
                this.Name = name;
                this.Type = type;
            }

            /// <summary>The slave the port belongs to.</summary>
            public EcSlave Slave { get; }

            /// <summary>The port's name.</summary>
            public PortName Name { get; }

            /// <summary>The port's physics.</summary>
            public PortType Type { get; }

            /// <summary>True for the ports other slaves hang on (all but the input port).</summary>
            public bool IsOutput => this.Name != PortName.P0 && this.Name != PortName.IN_P1S;

            /// <summary>The ESI letter of a port: P0 = A, P1 = B, P2 = C, P3 = D.</summary>
            public static string GetPortShortName(PortName name)
            {
                var number = PortNumber(name);
                return name == PortName.UNKNOWN ? string.Empty : ((char)('A' + number)).ToString();
            }

            /// <summary>The port of an ESI letter (A..D); UNKNOWN for any other text.</summary>
            public static PortName ParsePortShortName(string shortName)
            {
                switch (shortName?.Trim().ToUpperInvariant())
                {
                    case "A": return PortName.P0;
                    case "B": return PortName.P1;
                    case "C": return PortName.P2;
                    case "D": return PortName.P3;
                    default: return PortName.UNKNOWN;
                }
            }

            internal static uint PortNumber(PortName name)
            {
                switch (name)
                {
                    case PortName.IN_P1S:
                    case PortName.P1: return 1;
                    case PortName.P2: return 2;
                    case PortName.P3: return 3;
                    default: return 0;
                }
            }
        }
    }
}
