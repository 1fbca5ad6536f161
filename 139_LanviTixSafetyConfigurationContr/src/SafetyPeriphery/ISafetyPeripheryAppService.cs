/*
 * Contract for a controller's safety periphery settings. Two bool settings are switched by
 * Enable/Disable method pairs, three enum settings by setters, and all five are read back through
 * GetPeripheryDataDto. Enum aliases share one value, so passing TwoContactors to
 * SetUs2PeripheralContactor is the same as passing ByKrc, and Profisafe is the same as
 * ProfisafeWithMedical2NdBrake.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyPeripheryAppService
    {
        event EventHandler<PeripheryDataEventArgs> CustomerInterfaceChanged;

        event EventHandler<PeripheryDataEventArgs> OperatorSafetyAckChanged;

        event EventHandler<PeripheryDataEventArgs> SafetyStop1ActivationChanged;

        event EventHandler<PeripheryDataEventArgs> SecondBrakeControlEnabledChanged;

        event EventHandler<PeripheryDataEventArgs> Us2PeripheralContactorChanged;

        void DisableSafetyStop1(string controllerId);

        void DisableSecondBrakeControl(string controllerId);

        void EnableSafetyStop1(string controllerId);

        void EnableSecondBrakeControl(string controllerId);

        ISafetyInterfaceDto GetCommunicationInterfaceDto(string controllerId);

        ISafetyPeripheryDataDto GetPeripheryDataDto(string controllerId);

        void SetCustomerInterface(CustomerInterfaceType customerInterfaceType, string controllerId);

        void SetOperatorSafetyAcknowledgment(OperatorSafetyAck safetyAcknowledgment, string controllerId);

        void SetUs2PeripheralContactor(Us2PeripheralContactor peripheralContactorSignal, string controllerId);
    }
}
