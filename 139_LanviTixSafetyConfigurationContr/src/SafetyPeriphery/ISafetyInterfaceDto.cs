/*
 * Wraps one communication interface, which exposes only a name.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyInterfaceDto
    {
        ISafetyCommunicationInterface CommunicationInterface { get; }
    }
}
