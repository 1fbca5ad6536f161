/*
 * Inputs for checking monitoring spaces activated by input: the spaces, the activation and
 * disabled codes, the customer interface with its SiB codes, and interface and device flags.
 */
using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="MonitoringSpacesActivationByInputPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IMonitoringSpacesActivationByInputPlausibilityParameters
    {
        /// <summary>
        /// IRangeMonitoringParameter documents this as 2 and the disabled space value as 999.
        /// </summary>
        uint ActivationByInputValue { get; }
        IEnumValueData CustomerInterface { get; }
        uint DisabledSpaceValue { get; }
        bool IsFullSafetyCommunicationInterface { get; }
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        bool SafeOperationOption { get; }
        /// <summary>
        /// Nullable, unlike the retrofit code, so an implementation may supply no value.
        /// </summary>
        uint? SibCustomerInterface { get; }
        uint SibRetrofitCustomerInterface { get; }
        uint VMaxValidIfSpaceNotViolated { get; }
        bool ExistsDeviceForMontoringByInputOfSpace12To16 { get; }
    }
}
