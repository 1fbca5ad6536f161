using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.MachineData;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="CustomerKinematicPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface ICustomerKinematicPlausibilityParameters
    {
        IDeviceController DeviceController { get; }
        bool SafeOperationOption { get; }
        bool SafeRangeMonitoringOption { get; }
        /// <summary>
        /// The check receives a service rather than machine data, so it fetches the data itself.
        /// </summary>
        ISafetyMachineDataService SafetyMachineDataService { get; }
    }
}
