/*
 * Contract for managing option profiles: creating, duplicating, renaming, deleting and activating
 * them, listing profiles and the options they hold, checking a catalog against the active profile,
 * and creating a start link for a profile.
 */
using System;
using System.Collections.Generic;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;

namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile
{
    public interface IOptionProfileManager
    {
        bool CanActivateProfileWithoutRestart(ExtendedOptionProfile currentProfile, ExtendedOptionProfile newProfile);

        /// <summary>
        /// The profile type is fully qualified because this code sits inside a namespace that is
        /// also named OptionProfile, so the short name would resolve to that namespace and not to
        /// the type.
        /// </summary>
        void ActivateProfile(BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile profile, string projectPath, bool noRestartRequired = false);

        ExtendedOptionProfile CreateProfile();

        void DeleteProfile(BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile profile);

        ExtendedOptionProfile DuplicateProfile(ExtendedOptionProfile sourceProfile);

        IEnumerable<LandaliaOptionPackage> GetOptions(Func<LandaliaOptionPackage, bool> optionFilter = null, Func<ExtendedOptionProfile, bool> profileFilter = null);

        IEnumerable<ExtendedOptionProfile> GetProfiles();

        bool IsCatalogInActiveProfile(string catalogPath);

        ExtendedOptionProfile RenameProfile(ExtendedOptionProfile profile, string newName);

        void CreateLinkToStartWithProfile(ExtendedOptionProfile profile, string pathToFolder);
    }
}
