/*
 * Inputs for checking the peripheral contactor setting: the selected enum value, controller
 * subtype, firmware and ProfiSafe flags, device availability and two option codes.
 */
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IPeripheralContactorPlausibilityParameters
    {
        ControllerSubtype ControllerSubtype { get; }
        bool ExistsDeviceForPeripheralContactor { get; }
        bool IsFirmwareVersion82 { get; }
        bool ExistsDeviceForPeripheralContactorFromExternalPlc { get; }
        bool IsProfiSafeInterface { get; }
        IEnumValueData PeripheralContactor { get; }
        /// <summary>
        /// ISoftwareOptionsParameter documents 2 for the external PLC and 0 for not used.
        /// </summary>
        uint PeripheralContactorByExternalPlc { get; }
        uint PeripheralContactorNotUsed { get; }
    }
}
