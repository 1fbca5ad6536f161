// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>How a value read from a slave is compared with the expected one.</summary>
    public enum ECheckType
    {
        NONE,
        EQ,
        GEQ,
    }
}
