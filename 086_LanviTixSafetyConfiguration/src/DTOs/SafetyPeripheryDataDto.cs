/*
 * An immutable struct with three contract enums and two flags for the periphery settings, filled
 * by DtoExtensions.AsPeripheryDto.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;

namespace LanviTix.SafetyConfiguration.DTOs
{
    public readonly struct SafetyPeripheryDataDto : ISafetyPeripheryDataDto
    {
        public SafetyPeripheryDataDto(CustomerInterfaceType customerInterface,
                                      OperatorSafetyAck operatorSafetyAck,
                                      Us2PeripheralContactor us2PeripheralContactor,
                                      bool safetyStop1Enabled,
                                      bool secondBrakeControlEnabled)
        {
            CustomerInterface = customerInterface;
            // Set from the model's RescueSystemEnabled flag, while SecondBrakeControlEnabled comes
            // from SecondBrakeEnabled.
            SafetyStop1Enabled = safetyStop1Enabled;
            SecondBrakeControlEnabled = secondBrakeControlEnabled;
            OperatorSafetyAck = operatorSafetyAck;
            Us2PeripheralContactor = us2PeripheralContactor;
        }

        /// <summary>
        /// The enum values come from unchecked numeric casts, so they can hold numbers outside the
        /// defined members.
        /// </summary>
        public CustomerInterfaceType CustomerInterface { get; }

        public OperatorSafetyAck OperatorSafetyAck { get; }

        public Us2PeripheralContactor Us2PeripheralContactor { get; }

        public bool SecondBrakeControlEnabled { get; }

        public bool SafetyStop1Enabled { get; }
    }
}
