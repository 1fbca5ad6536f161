/*
 * Activates option profiles. ActivateProfile may throw OperationCanceledException when the profile
 * cannot be activated. ActivateProfileWithoutCheck takes the same non-null profile, and
 * SetOrActivateProfile needs only a profile name.
 */
using JetBrains.Annotations;

using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    public interface IProfileActivator
    {
        /// <exception cref="OperationCanceledException">Thrown when the profile could not been activated.</exception>
        void ActivateProfile([NotNull] ExtendedOptionProfile optionProfile);

        void ActivateProfileWithoutCheck([NotNull] ExtendedOptionProfile optionProfile);

        void SetOrActivateProfile([NotNull] string profileName);

    }
}
