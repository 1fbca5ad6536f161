// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>Result code of the configuration core.</summary>
    public enum EcCoreCode
    {
        OK = 0,
    }
}
