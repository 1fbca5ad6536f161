// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>A slave of the configured EtherCAT network: its ESI device, ports and configuration parts.</summary>
    public partial class EcSlave
    {
        /// <summary>Features a slave may support.</summary>
        public enum EFeature
        {
            CoE,
            SdoInfo,
            NoSdoInfo,
        }

        /// <summary>A port of the slave (physical port or E-Bus side).</summary>
        public partial class SlavePort
        {
            /// <summary>The name of a port.</summary>
            public enum PortName
            {
                UNKNOWN = -1,
                P0,
                IN_P1S,
                P1,
                P2,
                P3,
            }

            /// <summary>The physical kind of a port.</summary>
            public enum PortType
            {
                EBus,
                Ethernet,
            }
        }
    }
}
