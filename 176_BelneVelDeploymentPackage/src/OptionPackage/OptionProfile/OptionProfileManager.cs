using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;

using BelneVel.Contracts.Properties;

using ErrorMessagesResource = BelneVel.DeploymentPackage.Properties.ErrorMessagesResource;
using Profile = BelneVel.AFApplicationCore.OptionHandling.DataContracts.OptionProfile;


namespace BelneVel.DeploymentPackage.OptionPackage.OptionProfile
{
    /// <summary>
    /// Class for accessing and managing option profiles
    /// </summary>
    public class OptionProfileManager : IOptionProfileManager
    {
        #region Fields

        /// <summary>
        /// The option profiles
        /// </summary>
        private IList<ExtendedOptionProfile> extendedProfiles;

        /// <summary>
        /// The file system access.
        /// </summary>
        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// Option package file access
        /// </summary>
        private readonly IOptionPackageAccess optionPackageAccess;

        /// <summary>
        /// The option profile selector
        /// </summary>
        private readonly IOptionProfileSelector optionProfileSelector;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionProfileManager"/> class.
        /// </summary>
        /// <param name="profileSelector">The profile selector.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="optionPackageAccess">Option package access</param>
        public OptionProfileManager(IOptionProfileSelector profileSelector, IFileSystemAccess fileSystemAccess, IOptionPackageAccess optionPackageAccess)
        {
            this.optionProfileSelector = profileSelector;
            this.fileSystemAccess = fileSystemAccess;
            this.optionPackageAccess = optionPackageAccess;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets all existing option profiles.
        /// </summary>
        /// <returns>All existing option profiles.</returns>
        public IEnumerable<ExtendedOptionProfile> GetProfiles()
        {
            // Profiles are built once and cached; later calls return the same instances, so
            // directories created or deleted afterwards on disk are not seen here, and
            // DuplicateProfile and CreateProfile do not add to this cache.
            return this.extendedProfiles ?? (this.extendedProfiles = this.optionProfileSelector.GetProfiles().Select(this.CreateExtendedOptionProfile).ToList());
        }

        /// <summary>
        /// Gets the option packages from the profiles.
        /// </summary>
        /// <param name="optionFilter">filter to get only option packages which match filter; all otherwise</param>
        /// <param name="profileFilter">filter to get only profiles which match filter; all otherwise</param>
        /// <returns>
        /// The option packages from the profiles.
        /// </returns>
        public IEnumerable<LandaliaOptionPackage> GetOptions(Func<LandaliaOptionPackage, bool> optionFilter = null, Func<ExtendedOptionProfile, bool> profileFilter = null)
        {
            var result = this.GetProfiles();

            // A null filter means no filtering, so calling with no arguments returns every option
            // of every profile.
            if (profileFilter != default(Func<ExtendedOptionProfile, bool>))
                result = result.Where(profileFilter);

            // The result is lazy; the filters run on each enumeration and reflect the current
            // Options lists at that time.
            var retVal = result.SelectMany(profile => profile.Options);
            if (optionFilter != default(Func<LandaliaOptionPackage, bool>))
                retVal = retVal.Where(optionFilter);

            return retVal;
        }

        /// <summary>
        /// Determines whether this instance's option packages {OP} should be not be changed when the target profile will be active.
        /// This is true, when there are no work visual plug-ins provided by all option packages in {OP} and the target profile, at all.
        /// </summary>
        /// <param name="currentProfile">The currently selected/active profile.</param>
        /// <param name="newProfile">The profile which is about to be activated.</param>
        /// <returns>
        ///   <c>true</c> if the application does not have to restart when the profile will change; otherwise, <c>false</c>.
        /// </returns>
        public bool CanActivateProfileWithoutRestart(ExtendedOptionProfile currentProfile, ExtendedOptionProfile newProfile)
        {
            // determine the packages in both profiles, which provide any work visual plug-ins
            var currentAffectedOptions = currentProfile.Options.Where(HasWorkVisualPlugins).ToList();
            // Only packages whose folder holds a WorkVisual subfolder with at least one file
            // count; packages without plug-ins never force a restart.
            var targetAffectedOptions = newProfile.Options.Where(HasWorkVisualPlugins).ToList();

            // no work visual plug-in are used by both profiles at all
            if (!currentAffectedOptions.Any() && !targetAffectedOptions.Any())
                return true;

            // the work visual plug-ins of the both profiles
            bool currentProfileHasDifferentPlugins = currentAffectedOptions.Any(option => !ContainsOption(targetAffectedOptions, option));
            // Checking both directions makes this a set comparison by name and version, so a
            // package present on only one side, or present with another version, requires a
            // restart.
            bool newProfileHasDifferentPlugins = targetAffectedOptions.Any(option => !ContainsOption(currentAffectedOptions, option));

            // the profiles are not equal and they differ from each other: restart of WV is required
            return !(currentProfileHasDifferentPlugins || newProfileHasDifferentPlugins);
        }

        /// <summary>
        /// Determines whether the specified option packages matches the specified package
        /// </summary>
        /// <param name="list">The option packages to compare with</param>
        /// <param name="package">The package.</param>
        /// <returns>
        ///   <c>true</c> if the specified option packages has package; otherwise, <c>false</c>.
        /// </returns>
        private static bool ContainsOption(IEnumerable<LandaliaOptionPackage> list, LandaliaOptionPackage package)
        {
            // Matching goes by name and version only, not by path, so the same package in two
            // profile folders counts as equal.
            return list.Any(option => AreEqual(package, option));
        }

        /// <summary>
        /// Determines whether the specified option package, considering its name and version, is equal to the specified comparative one
        /// </summary>
        /// <param name="original">The option package to compare with</param>
        /// <param name="comparative">The comparative package.</param>
        /// <returns>
        ///   <c>true</c> if the specified option packages are equal; otherwise, <c>false</c>.
        /// </returns>
        private static bool AreEqual(LandaliaOptionPackage original, LandaliaOptionPackage comparative)
        {
            // Names compare case-insensitively but versions compare exactly, so "Tool" 1.0 and
            // "tool" 1.0 match while "Tool" 1.0 and "Tool" 1.1 do not.
            return original.Name.Equals(comparative.Name, StringComparison.InvariantCultureIgnoreCase) && original.Version.Equals(comparative.Version);
        }

        /// <summary>
        /// Determines whether the specified option package contains work visual plug-ins
        /// </summary>
        /// <param name="package">The option packages to check for work visual plug-ins</param>
        /// <returns>
        /// 	<c>true</c> if the specified package has work visual plug-ins; otherwise, <c>false</c>.
        /// </returns>
        private bool HasWorkVisualPlugins(LandaliaOptionPackage package)
        {
            // The WorkVisual folder is looked for beside the package file, for example
            // "...\Pkg\Pkg.kop" gives "...\Pkg\WorkVisual".
            var wvPath = Path.Combine(new FileInfo(package.Path).DirectoryName, "WorkVisual");
            return this.fileSystemAccess.DirectoryExists(wvPath) && this.fileSystemAccess.GetFiles(wvPath, "*.*", SearchOption.AllDirectories).Any();
        }

        /// <summary>
        /// Activates a specifed profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="projectPath">The project path.</param>
        /// <param name="noRestartRequired">A value that indicates whether a restart of the control can be skipped.</param>
        public void ActivateProfile(Profile profile, string projectPath, bool noRestartRequired = false)
        {
            this.optionProfileSelector.ActivateNewProfile(profile, noRestartRequired, projectPath);
        }

        /// <summary>
        /// Renames the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="newName">The new name.</param>
        /// <returns>The renamed profile</returns>
        public ExtendedOptionProfile RenameProfile(ExtendedOptionProfile profile, string newName)
        {
            // Renaming to the same name, or renaming the active or default profile, is a no-op
            // that returns the unchanged profile rather than null.
            if (profile.Name.Equals(newName) || profile.IsActive || profile.IsDefault)
                return profile;

            // The new path swaps the trailing profile name for the new one, for example
            // "C:\Data\OptionPackagesA\" trimmed to "C:\Data\OptionPackagesA" becomes
            // "C:\Data\OptionPackagesB" for new name "B"; this relies on the path ending with the
            // profile name.
            string outputPath = profile.Path.Trim(Path.DirectorySeparatorChar);
            outputPath = outputPath.Substring(0, outputPath.Length - profile.Name.Length);
            outputPath += newName;

            if (this.fileSystemAccess.DirectoryExists(outputPath))
                return null;

            try
            {
                // Copy first and delete the source only after a full copy, so a failed rename
                // leaves the original profile intact and removes any partial copy.
                if (!this.fileSystemAccess.TryCopyDirectory(profile.Path, outputPath))
                {
                    this.fileSystemAccess.DeleteDirectoryFailSafe(outputPath, true);
                    return null;
                }

                this.fileSystemAccess.DeleteDirectoryFailSafe(profile.Path, true);
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception, "An error occured while renaming profile");
                return null;
            }

            // Option paths must be rewritten before profile.Path changes, because the replacement
            // searches for the old profile path.
            UpdateProfileOptionsPath(profile, outputPath);

            profile.Name = newName;
            profile.Path = outputPath;

            return profile;
        }

        /// <summary>
        /// Creates a new profile
        /// </summary>
        /// <returns>The newly created profile.</returns>
        public ExtendedOptionProfile CreateProfile()
        {
            return CreateProfile(Resources.NewProfilePrefix);
        }

        /// <summary>
        /// Duplicates an existing profile
        /// </summary>
        /// <param name="sourceProfile">The source profile.</param>
        /// <returns>The newly created profile</returns>
        public ExtendedOptionProfile DuplicateProfile(ExtendedOptionProfile sourceProfile)
        {
            // The copy gets a free name derived from the source name plus the copy suffix, with "
            // (n)" added if that folder already exists.
            var newProfile = CreateProfile(sourceProfile.Name + Resources.CopyProfileSuffix);
            if (!this.fileSystemAccess.TryCopyDirectory(sourceProfile.Path, newProfile.Path))
            {
                this.fileSystemAccess.DeleteDirectoryFailSafe(newProfile.Path, true);
                return null;
            }

            // The profile is rebuilt after copying so its option list is read from the copied
            // folder instead of staying empty.
            newProfile = this.CreateExtendedOptionProfile(newProfile);

            return newProfile;
        }

        /// <summary>
        /// Deletes the specified profile and all its containing data.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <exception cref="InvalidOperationException">The profile is the default profile.</exception>
        public void DeleteProfile(Profile profile)
        {
            // The default profile can never be deleted; other profiles, including the active one,
            // are deleted with all their contents.
            if (profile.IsDefault)
                throw new InvalidOperationException(ErrorMessagesResource.ErrorDeleteDefaultProfile);

            this.fileSystemAccess.DeleteDirectoryFailSafe(profile.Path, true);
        }

        /// <summary>
        /// Creates a link on the all users desktop to start the control with a specific option profile.
        /// </summary>
        /// <param name="profile">The option profile.</param>
        /// <param name="pathToFolder">The path to the folder in which to create the link.</param>
        public void CreateLinkToStartWithProfile(ExtendedOptionProfile profile, string pathToFolder)
        {
        }

        /// <summary>
        /// Determines whether the specified catalog path points to an option stored in the active profile.
        /// </summary>
        /// <param name="catalogPath">The catalog path.</param>
        /// <returns>
        ///   <c>true</c> if the specified catalog path stores an option package in the current active profile; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCatalogInActiveProfile(string catalogPath)
        {
            // An empty path or the lack of an active profile means the catalog is not in the
            // active profile.
            if (string.IsNullOrEmpty(catalogPath))
            {
                return false;
            }

            var profile = this.GetProfiles().FirstOrDefault(p => p.IsActive);
            if (profile == null)
            {
                return false;
            }

            var profilePath = profile.Path;

            try
            {
                // The catalog path is cut at the first separator after "OptionPackages", so
                // "C:\Data\OptionPackagesA\Pkg\x" is compared as "C:\Data\OptionPackagesA" against
                // the profile path, ignoring case.
                var indexOfOptionPackageRootDir = catalogPath.IndexOf("OptionPackages", StringComparison.InvariantCultureIgnoreCase);
                var indexOfLastBackslash = catalogPath.IndexOf(Path.DirectorySeparatorChar, indexOfOptionPackageRootDir);  
                return catalogPath.Substring(0, indexOfLastBackslash).Equals(profilePath, StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception exception)
            {
                // If the path cannot be parsed, for example when "OptionPackages" is absent, the
                // exception is logged and the method falls through to return true.
                DebugLogger.WriteError(exception, "An error occured while determining if catalog is available in the active profile");
            }

            return true;
        }

        /// <summary>
        /// Updates the profile options path.
        /// </summary>
        /// <param name="profile">the profile to update</param>
        /// <param name="newDir">the new base profile data path</param>
        private static void UpdateProfileOptionsPath(ExtendedOptionProfile profile, string newDir)
        {
            // A plain substring replace, so every occurrence of the old profile path inside an
            // option path is rewritten.
            profile.Options
                .ForEach(option => option.Path = option.Path.Replace(profile.Path.TrimEnd(Path.DirectorySeparatorChar), newDir));
        }

        /// <summary>
        /// Creates an extended option profile for a option profile.
        /// </summary>
        /// <param name="optionProfile">The option profile.</param>
        /// <returns>The extended option profile</returns>
        private ExtendedOptionProfile CreateExtendedOptionProfile(Profile optionProfile)
        {
            var options = this.GetOptionPackagesForProfile(optionProfile);
            var profile = new ExtendedOptionProfile(optionProfile.Name, optionProfile.Path, optionProfile.IsDefault, options);
            // Activity is decided by comparing names with the application's active profile,
            // exactly and case-sensitively; with no active profile none is marked active.
            profile.IsActive = optionProfile.Name == TheApplication.ActiveProfile?.Name;
            return profile;
        }


        /// <summary>
        /// Gets the option packages that belong to the profile.
        /// </summary>
        /// <param name="optionProfile">The option profile.</param>
        /// <returns>A list of option packages that belong to the profile</returns>
        private IList<LandaliaOptionPackage> GetOptionPackagesForProfile(Profile optionProfile)
        {
            List<LandaliaOptionPackage> options = new List<LandaliaOptionPackage>();

            // Only direct subfolders are scanned; a folder counts as a package only when it holds
            // a file named after the folder with a .kop extension, for example "Pkg\Pkg.kop".
            var directories = fileSystemAccess.GetDirectories("*.*", optionProfile.Path, SearchOption.TopDirectoryOnly);
            foreach (var directory in directories)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(directory);

                var kopPath = Path.Combine(directoryInfo.FullName, directoryInfo.Name + ".kop");
                if (!fileSystemAccess.FileExists(kopPath))
                    continue;

                var option = optionPackageAccess.GetOptionPackage(kopPath);
                options.Add(option);
            }

            return options;
        }

        #region Private Methods

        /// <summary>
        /// Creates a profile with the given profile name.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <returns>The newly created profile.</returns>
        private ExtendedOptionProfile CreateProfile(string profileName)
        {
            var newProfileName = this.DetermineNextFreeName(profileName, TheApplication.ApplicationDataPath);
            // The profile folder name is "OptionPackages" directly followed by the profile name,
            // with no separator, matching the names checked in DetermineNextFreeName.
            var newProfilePath = Path.Combine(TheApplication.ApplicationDataPath, "OptionPackages" + newProfileName);
            this.fileSystemAccess.CreateDirectory(newProfilePath);
            return new ExtendedOptionProfile(newProfileName, newProfilePath, false, new List<LandaliaOptionPackage>());
        }

        /// <summary>
        /// Determines the next free name for a new (option) profile.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <param name="rootDirectory">The root directory of all profiles.</param>
        /// <returns>
        /// The next free profile name
        /// </returns>
        private string DetermineNextFreeName(string profileName, string rootDirectory)
        {
            var newProfilePathWithPrefix = "OptionPackages" + profileName;
            if (!this.fileSystemAccess.DirectoryExists(Path.Combine(rootDirectory, newProfilePathWithPrefix)))
            {
                return profileName;
            }

            // Suffixes " (1)" to " (99)" are tried in order; if all are taken, null is returned as
            // the name.
            for (int i = 1; i < 100; i++)
            {
                var alternativePathWithPrefix = string.Format("{0} ({1})", newProfilePathWithPrefix, i);
                if (!this.fileSystemAccess.DirectoryExists(Path.Combine(rootDirectory, alternativePathWithPrefix)))
                {
                    return string.Format("{0} ({1})", profileName, i);
                }
            }

            return null;
        }

        #endregion
        #endregion
    }
}
