using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;

namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile.OptionProfileCache
{
    /// <summary>
    /// Defines the result of adding a profile to the option profile cache.
    /// </summary>
    public enum OptionProfileCacheAddProfileResult
    {
        /// <summary>
        /// Indicates that the profile could not be added to the option profile cache 
        /// because a profile with the same name already exists.
        /// </summary>
        ProfileAlreadyExist,

        /// <summary>
        /// Indicates that the profile has been added to the option profile cache.
        /// </summary>
        Added,
    }

    /// <summary>
    /// Defines the result of removing a profile from the option profile cache.
    /// </summary>
    public enum OptionProfileCacheRemoveProfileResult
    {
        /// <summary>
        /// Indicates that the profile could not be removed from the option profile cache 
        /// because no profile with that name exists.
        /// </summary>
        NotExist,

        /// <summary>
        /// Indicates that the profile has been removed from the option profile cache.
        /// </summary>
        Removed,
    }

    /// <summary>
    /// Defines the result of renaming a profile in the option profile cache.
    /// </summary>
    public enum OptionProfileCacheRenameProfileResult
    {
        /// <summary>
        /// Indicates that the profile could not be renamed because a profile with the specified name already exists.
        /// </summary>
        RenamedProfileAlreadyExist,

        /// <summary>
        /// Indicates that the profile could not be renamed because no profile with the specified names exists.
        /// </summary>
        ProfileNotExist,

        /// <summary>
        /// Indicates that the profile has been renamed.
        /// </summary>
        Renamed
    }

    /// <summary>
    /// Defines the result of adding a package to an option profile.
    /// </summary>
    public enum OptionProfileCacheAddPackageResult {
        /// <summary>
        /// Indicates that the package could not be added to the option profile because it's already part of the option profile.
        /// </summary>
        PackageAlreadyExist,

        /// <summary>
        /// Indicates that the package could not be added to the option profile because the profile does not exist.
        /// </summary>
        ProfileNotExist,

        /// <summary>
        /// Indicates that the package has been added to the option profile.
        /// </summary>
        Added,
    }

    /// <summary>
    /// Defines the result of removing a package from an option profile.
    /// </summary>
    public enum OptionProfileCacheRemovePackageResult
    {
        /// <summary>
        /// Indicates that the package could not be removed from the option profile because it's not part of the option profile.
        /// </summary>
        PackageNotExist,

        /// <summary>
        /// Indicates that the package could not be removed from the option profile because the profile does not exist.
        /// </summary>
        ProfileNotExist,

        /// <summary>
        /// Indicates that the package has been removed from the option profile.
        /// </summary>
        Removed,
    }

    /// <summary>
    /// Provides access to the option profiles of the controller.
    /// </summary>
    public interface IOptionProfileCache
    {
        /// <summary>
        /// Gets the active profile of the controller.
        /// </summary>
        ExtendedOptionProfile ActiveProfile { get; }

        /// <summary>
        /// Gets the number of option profiles.
        /// </summary>
        int ProfileCount { get; }

        /// <summary>
        /// Gets the available profiles.
        /// </summary>
        IEnumerable<ExtendedOptionProfile> Profiles { get; }

        /// <summary>
        /// Adds an option package to the active profile.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns>OptionProfileCacheAddPackageResult</returns>
        OptionProfileCacheAddPackageResult AddPackageToActiveProfile(LandaliaOptionPackage package);

        /// <summary>
        /// Adds an option package to a profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="package">The package.</param>
        /// <returns>OptionProfileCacheAddPackageResult</returns>
        OptionProfileCacheAddPackageResult AddPackageToProfile(
            BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile profile, 
            LandaliaOptionPackage package);

        /// <summary>
        /// Adds a profile to the cache.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>OptionProfileCacheAddProfileResult</returns>
        OptionProfileCacheAddProfileResult AddProfile(ExtendedOptionProfile profile);

        /// <summary>
        /// Clears the option profile cache.
        /// </summary>
        void Clear();

        /// <summary>
        /// Removes an option package from the active profile.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns>OptionProfileCacheRemovePackageResult</returns>
        OptionProfileCacheRemovePackageResult RemovePackageFromActiveProfile(
            LandaliaOptionPackage package);

        /// <summary>
        /// Removes an option package from a profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="package">The package.</param>
        /// <returns>OptionProfileCacheRemovePackageResult</returns>
        OptionProfileCacheRemovePackageResult RemovePackageFromProfile(
            BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile profile, 
            LandaliaOptionPackage package);

        /// <summary>
        /// Removes a profile from the cache.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>OptionProfileCacheRemoveProfileResult</returns>
        OptionProfileCacheRemoveProfileResult RemoveProfile(ExtendedOptionProfile profile);

        /// <summary>
        /// Removes a profile from the cache.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>OptionProfileCacheRemoveProfileResult</returns>
        OptionProfileCacheRemoveProfileResult RemoveProfile(
            BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile profile);
        
        /// <summary>
        /// Renames a profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="newName">The new name.</param>
        OptionProfileCacheRenameProfileResult RenameProfile(ExtendedOptionProfile profile,
                                                            string newName);
        
        /// <summary>
        /// Renames a profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="newName">The new name.</param>
        OptionProfileCacheRenameProfileResult RenameProfile(
                        BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile profile,
                        string newName);
    }
}
