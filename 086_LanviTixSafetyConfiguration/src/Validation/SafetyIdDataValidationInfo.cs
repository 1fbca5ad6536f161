/*
 * Stores the FSoE and PROFIsafe ID results as uint values without a unit.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class SafetyIdDataValidationInfo : ISafetyIdDataValidationInfo
    {
        /// <summary>
        /// Both parameters are uint results, so the order FSoE, then PROFIsafe, must match
        /// CommunicationParametersValidationExtensions.Validate.
        /// </summary>
        public SafetyIdDataValidationInfo(IValidationResult<uint> fsoeIdValidation, IValidationResult<uint> profisafeIdValidation)
        {
            FsoeIdValidation = fsoeIdValidation;
            ProfisafeIdValidation = profisafeIdValidation;
        }

        public IValidationResult<uint> ProfisafeIdValidation { get; }

        public IValidationResult<uint> FsoeIdValidation { get; }
    }
}
