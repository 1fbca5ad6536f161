/*
 * Reports a single warning when the package's Version string does not match
 * RegularExpressions.Version.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.Validation
{
    [PublicAPI]
    public class VersionValidator : IOptionPackageValidator
    {
        public OptionPackageValidationResult Validate([SuppressMessage("ReSharper", "JoinDeclarationAndInitializer")] [NotNull] IOptionPackage optionPackage)
        {
            var validationResult = new OptionPackageValidationResult();

            // A null Version is matched as an empty string so Regex.IsMatch does not throw. The
            // warning still receives the original, possibly null, value.
            if (!Regex.IsMatch(optionPackage.Version ?? string.Empty, RegularExpressions.Version))
            {
                validationResult.AddWarningMessage(Resources.InValidOptionPackageVersion, optionPackage.Version);
            }

            return validationResult;
        }
    }
}
