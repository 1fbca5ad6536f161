// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The settings of a device (master).</summary>
    public partial class EcDeviceCfgSettings
    {
        /// <summary>How the engine reaches the master.</summary>
        public enum MasterMode
        {
            /// <summary>The master runs in this process.</summary>
            Local,

            /// <summary>The master runs on the controller and is reached as a server.</summary>
            ServerMode,
        }
    }
}
