/*
 * Validates the external tools bundled in a package by delegating to the injected helper. For each
 * tool it gathers the Startup of every execution and locates the tool's folder under the package's
 * external tools directory. It then asks the helper to confirm that those startup targets exist
 * there and to run its MSI check on them. The messages from both checks are merged for every tool.
 */
using System.IO;
using System.Linq;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class ExternalToolValidator : IOptionPackageValidator
    {
        private readonly IExternalToolValidationHelper externalToolValidationHelper;

        public ExternalToolValidator(IExternalToolValidationHelper externalToolValidationHelper)
        {
            this.externalToolValidationHelper = externalToolValidationHelper;
        }

        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var result = new OptionPackageValidationResult();

            foreach (var externalTool in optionPackage.ExternalTools)
            {
                var externalToolStartups = externalTool.ExternalToolExecutions.Select(x => x.Startup);
                var toolName = externalTool.Name;

                // The tool's files are looked up under Controller/<tool name>, relative to
                // ExternalToolsDirectory. For example, a tool named "Setup" is looked for in
                // Controller/Setup.
                var relativeControllerExternalToolDirectory = Path.Combine("Controller", externalTool.Name);
                var externalToolOptionPackageDir = optionPackage.ExternalToolsDirectory.GetFolderByRelativePath(relativeControllerExternalToolDirectory);

                result.AddValidationMessages(() =>
                    externalToolValidationHelper.ValidateExternalToolExecutionsTargetExists(toolName, externalToolStartups, externalToolOptionPackageDir));

                result.AddValidationMessages(() =>
                    externalToolValidationHelper.ValidateExternalToolExecutionsTargetIsMsi(toolName, externalToolStartups));
            }

            return result;
        }
    }
}
