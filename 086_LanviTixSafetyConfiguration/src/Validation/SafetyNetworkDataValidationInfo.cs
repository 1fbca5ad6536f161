/*
 * Stores the IP address, SNN date and SNN time results, all string results, as built by
 * CommunicationParametersValidationExtensions.Validate.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class SafetyNetworkDataValidationInfo : ISafetyNetworkDataValidationInfo
    {
        /// <summary>
        /// All three share one type. The properties are declared in a different order from the
        /// parameters, but assignment by name keeps each result on its own property.
        /// </summary>
        public SafetyNetworkDataValidationInfo(IValidationResult<string> ipAddressValidation, IValidationResult<string> snnDateValidation, IValidationResult<string> snnTimeValidation)
        {
            IpAddressValidation = ipAddressValidation;
            SnnDateValidation = snnDateValidation;
            SnnTimeValidation = snnTimeValidation;
        }

        public IValidationResult<string> SnnTimeValidation { get; }

        public IValidationResult<string> SnnDateValidation { get; }

        public IValidationResult<string> IpAddressValidation { get; }
    }
}
