/*
 * Safety network settings held as string values: an IP address plus SnnDate and SnnTime.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyNetworkData
    {
        ITypedValueData<string> IpAddress { get; }
        ITypedValueData<string> SnnDate { get; }
        ITypedValueData<string> SnnTime { get; }
    }
}
