/*
 * A safety communication interface, exposed only through its name.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyCommunicationInterface
    {
        string Name { get; }
    }
}
