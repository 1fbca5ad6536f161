/*
 * Checks the startup paths listed for an external tool in an option package and reports problems
 * as warnings in a new OptionPackageValidationResult, one warning per failing startup. One method
 * confirms that each startup names a file somewhere under the external-tools directory tree. The
 * other confirms that each startup ends in the .msi extension. The two methods share no state and
 * can be called in either order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.OptionPackage.Validation;

namespace BelneVel.Common.OptionPackage
{
    public class ExternalToolValidationHelper : IExternalToolValidationHelper
    {
        private const string MsiExtension = ".msi";

        public OptionPackageValidationResult ValidateExternalToolExecutionsTargetExists(string externalToolName, IEnumerable<string> externalToolStartups, IOptionPackageDirectory externalToolsDirectory)
        {
            var validationResult = new OptionPackageValidationResult();

            // With no directory there is nothing to match against. The method returns one warning
            // built from the raw resource text, with no startup or tool name filled in, and does
            // not look at any startup.
            if (externalToolsDirectory == null)
            {
                // If ExternalTools directory is not existing, the validation has to fail in any case.
                validationResult.AddWarningMessage(Resources.ExternalToolStartupErrorMsiNotExisting);
                return validationResult;
            }

            // Collects the files of every subdirectory plus the root's own files, and Union drops
            // duplicates. Each path is then made relative to the root, e.g. root "ExternalTools"
            // and file "ExternalTools\Tool\setup.msi" become "Tool\setup.msi", which is the form
            // the startups are compared in.
            var pathsInKop = externalToolsDirectory.GetAllDirectories()
                .SelectMany(x => x.Files).Union(externalToolsDirectory.Files)
                .Select(@file => GetRelativePath(@file.PathInKop, externalToolsDirectory.PathInKop)).ToList();

            foreach (var startup in externalToolStartups)
            {
                // Exact match ignoring case, so "tool\SETUP.msi" matches "Tool\setup.msi". A
                // startup listed twice and missing gives two warnings.
                if (!pathsInKop.Any(@file => string.Equals(@file, startup, StringComparison.InvariantCultureIgnoreCase)))
                {
                    var warnMessage = Resources.ExternalToolStartupErrorMsiNotExisting.FormatInvariant(startup, externalToolName);
                    validationResult.AddWarningMessage(warnMessage);
                }
            }

            return validationResult;
        }

        public OptionPackageValidationResult ValidateExternalToolExecutionsTargetIsMsi(string externalToolName, IEnumerable<string> externalToolStartups)
        {
            var validationResult = new OptionPackageValidationResult();

            foreach (var targetPath in externalToolStartups)
            {
                var illegalTarget = false;
                try
                {
                    // An empty target or one without a .msi extension is rejected, e.g.
                    // "setup.MSI" passes while "setup.exe" and "setup" fail.
                    if (string.IsNullOrEmpty(targetPath) || !Path.GetExtension(targetPath).Equals(MsiExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        illegalTarget = true;
                    }
                }
                catch (ArgumentException)
                {
                    // Path.GetExtension throws ArgumentException for characters not allowed in a
                    // path, and such a target is rejected the same way as a wrong extension.
                    illegalTarget = true;
                }
                finally
                {
                    // Runs for every target whether or not an exception occurred, so each rejected
                    // target adds exactly one warning.
                    if (illegalTarget)
                    {
                        var warnMessage = Resources.ExternalToolStartupErrorNoMsi.FormatInvariant(targetPath, externalToolName);
                        validationResult.AddWarningMessage(warnMessage);
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Requires msiPathInKop to begin with rootPathInKop followed by one separator character,
        /// which is skipped by the +1. The method does not check this, and a path shorter than root
        /// plus one character makes Substring throw.
        /// </summary>
        private static string GetRelativePath(string msiPathInKop, string rootPathInKop)
        {
            return msiPathInKop.Substring(rootPathInKop.Length + 1);
        }
    }
}
