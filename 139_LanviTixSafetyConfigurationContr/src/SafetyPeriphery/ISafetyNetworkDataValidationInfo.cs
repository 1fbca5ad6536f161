/*
 * String validation results for the safety network IP address and for the Snn date and time
 * inputs.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyNetworkDataValidationInfo
    {
        IValidationResult<string> IpAddressValidation { get; }

        IValidationResult<string> SnnDateValidation { get; }

        IValidationResult<string> SnnTimeValidation { get; }
    }
}
