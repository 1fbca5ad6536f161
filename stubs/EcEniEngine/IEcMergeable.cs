// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>A value whose old and new state a merge shows side by side.</summary>
    public interface IEcMergeable
    {
    }
}
