// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Xml;

namespace EcEniEngine
{
    public partial class EcEniSlave
    {
        /// <summary>An ENI slave of the given identity with the ports its physics string gives (e.g. "YY", "KK").</summary>
        public EcEniSlave(uint vendorId, uint productCode, uint revisionNo, string physics = "YY")
        {
            this.VendorId = vendorId;
            this.ProductCode = productCode;
            this.RevisionNo = revisionNo;
            var names = new[] { SlavePort.PortName.A, SlavePort.PortName.B, SlavePort.PortName.C, SlavePort.PortName.D };
            physics = string.IsNullOrEmpty(physics) ? "YY" : physics;
            for (var i = 0; i < physics.Length && i < names.Length; i++)
            {
                if (physics[i] != ' ')
                {
                    this.Ports.Add(new SlavePort(names[i], physics[i] == 'K' ? SlavePort.PhysicsType.EBus : SlavePort.PhysicsType.Ethernet));
                }
            }
        }

        /// <summary>The vendor id.</summary>
        public uint VendorId { get; }

        /// <summary>The product code.</summary>
        public uint ProductCode { get; }

        /// <summary>The revision number.</summary>
        public uint RevisionNo { get; }

        /// <summary>The name of the ESI device.</summary>
        public string Name { get; set; }

        /// <summary>True when the slave was found in an ESI file.</summary>
        public bool IsEsiInfoValid { get; set; }

        /// <summary>The ESI device's VendorSpecific element; null when it has none.</summary>
        public XmlNode VendorSpecific { get; set; }

        /// <summary>The ports of the slave.</summary>
        public List<SlavePort> Ports { get; } = new List<SlavePort>();

        /// <summary>The features the ESI device describes.</summary>
        public HashSet<EFeature> Features { get; } = new HashSet<EFeature>();

        public partial class SlavePort
        {
            internal SlavePort(PortName name, PhysicsType type)
            {
                this.Name = name;
                this.Type = type;
            }

            /// <summary>The physics of a port.</summary>
            public enum PhysicsType
            {
                Ethernet,
                EBus,
            }

            /// <summary>The port's name.</summary>
            public PortName Name { get; }

            /// <summary>The port's physics.</summary>
            public PhysicsType Type { get; }

            /// <summary>The letter of a port (A..D); empty for UNKNOWN.</summary>
            public static string GetPortShortName(PortName name)
            {
                return name == PortName.UNKNOWN ? string.Empty : name.ToString();
            }

            /// <summary>The port of a letter (A..D); UNKNOWN for any other text.</summary>
            public static PortName ParseShortName(string shortName)
            {
                switch (shortName?.Trim().ToUpperInvariant())
                {
                    case "A": return PortName.A;
                    case "B": return PortName.B;
                    case "C": return PortName.C;
                    case "D": return PortName.D;
                    default: return PortName.UNKNOWN;
                }
            }

            /// <summary>The label shown for a port: its letter and physics, e.g. "A (E-Bus)".</summary>
            public static string GetPortEsiLabel(EcEniSlave slave, SlavePort port)
            {
                return string.Format("{0} ({1})", GetPortShortName(port.Name), port.Type == PhysicsType.EBus ? "E-Bus" : "Ethernet");
            }
        }
    }
}
