/*
 * Decides whether a device controller qualifies as an FSoE secondary and outputs its FSoE node.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    public interface IKrc4SecondaryControllerMatch
    {
        ICommunicationInterface CommunicationInterface { get; }

        bool Krc4SecondaryMatchesController(IDeviceController controller, out IFieldBusNode fsoeNode);
    }
}
