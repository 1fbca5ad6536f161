// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>Init commands of a slave.</summary>
    public partial class EcSlaveCfgInitCmd
    {
        /// <summary>The state transitions an init command runs at (I=Init, P=PreOp, S=SafeOp, O=Op, B=Bootstrap); BpBo is the bootstrap-to-PreOp one.</summary>
        public enum ETransition
        {
            None,
            IpTransition,
            PsTransition,
            PiTransition,
            SpTransition,
            SoTransition,
            SiTransition,
            OsTransition,
            OpTransition,
            IbTransition,
            BiTransition,
            IsTransition,
            ObTransition,
            BoTransition,
            BpBo,
            PS = PsTransition,
        }
    }
}
