// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>The CoE part of an ENI slave.</summary>
    public static class EcEniSlaveCoe
    {
        /// <summary>Flags of an object dictionary entry.</summary>
        public enum ECoeOdFlags
        {
            Constant,
            NotPresent,
            Present,
            ProcessDataRead,
            ProcessDataWrite,
            ReadOnly,
            ReadWrite,
        }
    }
}
