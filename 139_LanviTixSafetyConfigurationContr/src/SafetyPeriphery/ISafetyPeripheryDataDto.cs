/*
 * Read-back of the periphery settings: three enum values and two bool flags, matching the setters
 * and Enable/Disable pairs of ISafetyPeripheryAppService.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyPeripheryDataDto
    {
        CustomerInterfaceType CustomerInterface { get; }

        OperatorSafetyAck OperatorSafetyAck { get; }

        Us2PeripheralContactor Us2PeripheralContactor { get; }

        bool SafetyStop1Enabled { get; }

        bool SecondBrakeControlEnabled { get; }
    }
}
