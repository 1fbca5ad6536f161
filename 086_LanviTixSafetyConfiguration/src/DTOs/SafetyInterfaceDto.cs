/*
 * A single-property struct that wraps the CommunicationInterface DtoExtensions builds from the
 * model's interface key.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetyInterfaceDto : ISafetyInterfaceDto
    {
        public SafetyInterfaceDto(ISafetyCommunicationInterface communicationInterface)
        {
            CommunicationInterface = communicationInterface;
        }

        public ISafetyCommunicationInterface CommunicationInterface { get; }
    }
}
