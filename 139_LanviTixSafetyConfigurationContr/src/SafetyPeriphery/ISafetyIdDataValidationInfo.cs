/*
 * Validation results for two uint safety ids, one Fsoe and one Profisafe.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyIdDataValidationInfo
    {
        IValidationResult<uint> FsoeIdValidation { get; }

        IValidationResult<uint> ProfisafeIdValidation { get; }
    }
}
