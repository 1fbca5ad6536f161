using System;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.OptionPackage.Validation
{
    /// <summary>
    /// Treats a directory name that starts with a tilde as a version node and reports an error when
    /// DependencyVersionNodeHelper classifies such a name as Invalid. Names without a tilde always
    /// pass.
    /// </summary>
    public static class VersionNodeValidator
    {
        /// <summary>
        ///     The directory name start with tilde.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        /// <returns>True when the directory start with tilde, false otherwise.</returns>
        public static bool IsVersionNode(string directoryName)
        {
            return directoryName.StartsWith(@"~", StringComparison.InvariantCultureIgnoreCase);
        }

        public static OptionPackageValidationResult Validate(string directoryName)
        {
            // Trimming comes before both checks, so " ~1.0" counts as a version node, and the
            // message shows the trimmed name.
            directoryName = directoryName.Trim();
            var validationResult = new OptionPackageValidationResult();

            if (IsVersionNode(directoryName) && DependencyVersionNodeHelper.GetDependencyNodeType(directoryName) == DependencyNodeType.Invalid)
            {
                validationResult.AddErrorMessage(Resources.InvalidVersionNode.FormatInvariant(directoryName));
                return validationResult;
            }

            return validationResult;
        }
    }
}
