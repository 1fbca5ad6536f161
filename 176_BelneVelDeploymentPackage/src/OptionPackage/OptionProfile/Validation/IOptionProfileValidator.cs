using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile.Validation
{
    /// <summary>
    /// Validates option profiles.
    /// </summary>
    public interface IOptionProfileValidator
    {
        /// <summary>
        /// Validates the given options.
        /// </summary>
        /// <param name="options">The options.</param>
        IEnumerable<OptionProfileValidationError> Validate(IEnumerable<LandaliaOptionPackage> options);
    }
}
