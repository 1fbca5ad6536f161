// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The CANopen-over-EtherCAT configuration of a slave: object dictionary and init commands.</summary>
    public partial class EcSlaveCfgCoe
    {
        /// <summary>An object of the object dictionary.</summary>
        public partial class OdEntry
        {
        }

        /// <summary>A sub-index of an object of the object dictionary.</summary>
        public partial class OdSubEntry
        {
        }

        /// <summary>A CoE init command (SDO download at a state transition).</summary>
        public partial class InitCmd
        {
        }
    }
}
