using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    /// <summary>
    /// This class is used to create a message, which depends on a validation of a profile or on demand packages regarding their dependencies.
    /// </summary>
    public interface IDependencyValidationMessageCreator
    {
        /// <summary>
        /// Creates the View message for the given validation result.
        /// </summary>
        string CreateMessage(LandaliaOptionPackageValidationResult dependencyValidationResult);

    }
}
