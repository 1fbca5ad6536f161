/*
 * Runs a validator delegate at once and appends its warnings and errors, in their order, to the
 * existing result; exceptions from the delegate propagate to the caller.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.Common.OptionPackage
{
    [PublicAPI]
    public static class OptionPackageValidationResultExtensions
    {
        public static void AddValidationMessages([NotNull] this OptionPackageValidationResult validationResult, Func<OptionPackageValidationResult> validator)
        {
            OptionPackageValidationResult result = validator.Invoke();
            validationResult.WarningMessages.AddRange(result.WarningMessages);
            validationResult.ErrorMessages.AddRange(result.ErrorMessages);
        }
    }
}
