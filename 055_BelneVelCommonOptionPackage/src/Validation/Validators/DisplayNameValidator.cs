/*
 * Checks that the package display name is present and matches the display-name pattern, and adds
 * at most one warning.
 */
using System.Text.RegularExpressions;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class DisplayNameValidator : IOptionPackageValidator
    {
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var result = new OptionPackageValidationResult();

            // A null or empty name returns at once, so the pattern check never sees it and only
            // the "name is empty" warning is given.
            if (string.IsNullOrEmpty(optionPackage.DisplayName))
            {
                result.AddWarningMessage(Resources.InValidOptionPackageNameIsEmpty);
                return result;
            }

            if (!new Regex(RegularExpressions.OptionPackageDisplayName).IsMatch(optionPackage.DisplayName))
            {
                result.AddWarningMessage(Resources.InValidOptionPackageName, optionPackage.DisplayName);
                return result;
            }

            return result;
        }
    }
}
