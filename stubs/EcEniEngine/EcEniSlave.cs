// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>A slave as it stands in an ENI file.</summary>
    public partial class EcEniSlave
    {
        /// <summary>Features of an ENI slave.</summary>
        public enum EFeature
        {
            Coe,
            CoeCompleteAccess,
            Foe,
            Aoe,
            Dc,
            Mdp,
            ModulePara,
            Od,
            SdoInfo,
            Lrw,
        }

        /// <summary>A port of an ENI slave.</summary>
        public partial class SlavePort
        {
            /// <summary>The ports of a slave, A to D as in the ESI file.</summary>
            public enum PortName
            {
                UNKNOWN = -1,
                A,
                B,
                C,
                D,
            }
        }
    }
}
