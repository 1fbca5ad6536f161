/*
 * Declares a validation in two parts. CreateValidators takes additional validators and returns a
 * validator sequence, and Validate checks a package against a given sequence.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation
{
    public interface IOptionPackageValidation
    {
        IEnumerable<IOptionPackageValidator> CreateValidators(
            IEnumerable<IOptionPackageValidator> additionalValidators);

        OptionPackageValidationResult Validate(IOptionPackage optionPackage, IEnumerable<IOptionPackageValidator> optionpackageValidators);
    }
}
