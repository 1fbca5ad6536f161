/*
 * Declares a validator that checks a whole option package and returns a validation result.
 */
using BelneVel.Common.OptionPackage.Validation;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IOptionPackageValidator
    {
        OptionPackageValidationResult Validate(IOptionPackage optionPackage);
    }
}
