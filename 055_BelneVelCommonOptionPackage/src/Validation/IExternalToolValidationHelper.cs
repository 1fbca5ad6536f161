/*
 * Declares two checks over an external tool's startup entries, each returning a validation result.
 * One checks that the targets exist in the external tools directory, the other that they are MSI
 * files.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation
{
    public interface IExternalToolValidationHelper
    {
        OptionPackageValidationResult ValidateExternalToolExecutionsTargetExists(string externalToolName,
            IEnumerable<string> externalToolStartups, IOptionPackageDirectory externalToolsDirectory);

        OptionPackageValidationResult ValidateExternalToolExecutionsTargetIsMsi(string externalToolName,
            IEnumerable<string> externalToolStartups);
    }
}
