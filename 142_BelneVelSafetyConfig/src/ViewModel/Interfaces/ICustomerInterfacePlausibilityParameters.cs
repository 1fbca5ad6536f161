/*
 * Inputs for validating the selected customer interface: the enum value, numeric codes for
 * candidate interfaces, and controller, device and bus capability flags.
 */
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="CustomerInterfacePlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface ICustomerInterfacePlausibilityParameters
    {
        IEnumValueData CustomerInterface { get; }
        uint CustomerInterfaceAutomatically { get; }
        uint CustomerInterfaceOperatingModeOutputOnPeripheralEnabled { get; }
        /// <summary>
        /// ISoftwareOptionsParameter documents these four codes as 1, 2, 3 and 4 for the same
        /// interface variants.
        /// </summary>
        uint DiscreteWithOperatingModeOutput { get; }
        uint DiscreteC5MicroWithJr { get; }
        uint DiscreteC5MicroWithJrAndOperatingModeOutput { get; }
        uint ProfisafeWithMedical2ndBrake { get; }
        bool ExistsDeviceWithOperatingModeOutput { get; }
        bool IsC5MicroController { get; }
        bool IsC5Controller { get; }
        bool HasProfiSafe { get; }
        bool HasIfbsafe { get; }
   }
}
