/*
 * Imports an existing technology directory into the currently open option package, then saves,
 * reopens and checks the package. The import clears the package's KRC setup directory and copies
 * the given directory into it. It takes name and version data from Version.ini, or creates an
 * empty Version.ini if there is none. If the option description has no dependencies, it adds a
 * default KRC dependency. After saving, the package is reopened from its connection string, which
 * sets the installation type the caller asked for. Progress is reported through five fixed steps.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Syritia.Components;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Validation;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

using IDependencyDescription = BelneVel.Atoms.Device.IDependencyDescription;

namespace BelneVel.Common.OptionPackage.Implementation
{
    /// <summary>
    /// Works on whatever package the shared store has open as Current, so a package must be open
    /// before the import starts.
    /// </summary>
    public class TechnologyImporter : ITechnologyImporter
    {
        private readonly IOptionPackageStore optionPackageStore;
        private readonly IProgress progress;
        private readonly IFileCreationFileSystemAccess fileSystemAccess;

        public TechnologyImporter(IOptionPackageStore optionPackageStore, IProgress progress,
            IFileCreationFileSystemAccess fileSystemAccess)
        {
            this.optionPackageStore = optionPackageStore;
            this.progress = progress;
            this.fileSystemAccess = fileSystemAccess;
        }

        /// <summary>
        /// Each step passes ++curStep to the progress reporter, so the values 1 to 5 match the
        /// total of 5 given to Begin; adding or removing a step means changing that total too.
        /// </summary>
        public async Task ImportExistingTechnologyAsync(string pathOfTechnology, bool shouldMoveFiles)
        {
            int curStep = 0;
            progress.Begin("Importing technology...", 5);

            // Copy is forced while the files are brought in; the requested Move or Copy is applied
            // only after the package is reopened.
            optionPackageStore.Current.OptionInstallationType = OptionInstallationType.Copy;
            optionPackageStore.Current.KrcSetupDirectory.Clear();
            progress.Progress(++curStep, "Cleared template");

            // The copy target is the directory that was just cleared, so the template content is
            // replaced rather than merged.
            fileSystemAccess.TryCopyDirectory(pathOfTechnology, optionPackageStore.Current.KrcSetupDirectory.PathOnDisk);
            progress.Progress(++curStep, "Copied files");

            // Version.ini is looked up under the store's temporary directory, at
            // KRCSetup\Version.ini.
            var versionIniPath = Path.Combine(optionPackageStore.KopTempDirPath, "KRCSetup\\Version.ini");

            if (fileSystemAccess.FileExists(versionIniPath))
            {
                optionPackageStore.Current.UpdateVersionAndSupportedKrcVersion();
                optionPackageStore.Current.DisplayName = optionPackageStore.Current.Name;

                if (optionPackageStore.Current.Catalog != null)
                {
                    optionPackageStore.Current.Catalog.DisplayName = optionPackageStore.Current.Name;
                }

                if (optionPackageStore.Current.OptionDescription != null)
                {
                    // The chained assignment sets both DisplayName and Identifier to the package
                    // Name.
                    optionPackageStore.Current.OptionDescription.Identifier =
                        optionPackageStore.Current.OptionDescription.DisplayName = optionPackageStore.Current.Name;
                }
            }
            else
            {
                // Dispose is called at once so no handle stays open on the new, empty file.
                fileSystemAccess.CreateFile(versionIniPath).Dispose();

                MessageLogger.WriteWarning("General", "CouldNotFindIniFile", null, "KRCSetup\\Version.ini");
            }

            // A package with no option description is left without a default dependency; one with
            // an empty dependency list gets the default KRC version.
            if (optionPackageStore.Current.OptionDescription != null && !optionPackageStore.Current.OptionDescription.AllDependencies.Any())
            {
                AddDefaultKrcDependency();

                MessageLogger.WriteWarning("General", "ImportTechnologyDefaultKrcVersionsAreSet", null, Constants.DefaultKrcVersion);
            }

            try
            {
                // A FileNotFoundException while saving closes the store instead of failing the
                // import; the OpenAsync call below then opens it again.
                optionPackageStore.Save();
            }
            catch (FileNotFoundException)
            {
                optionPackageStore.Close();
            }

            progress.Progress(++curStep, "Saved package");

            // Reopening reloads the package from its connection string, and the installation type
            // is then set on the reloaded package.
            await optionPackageStore.OpenAsync(optionPackageStore.ConnectionString);
            optionPackageStore.Current.OptionInstallationType = shouldMoveFiles
                ? OptionInstallationType.Move
                : OptionInstallationType.Copy;

            progress.Progress(++curStep, "Re-opened package");

            // A missing OptionDescription is treated as having no controller dependency.
            if (optionPackageStore.Current.OptionDescription?.AllDependencies.Any(dependency =>
                dependency.DependencyType == DependencyType.Krc.ToString() && dependency.Identifier.IsControllerType()) != true)
            {
                MessageLogger.WriteWarning("General", "NoKrcVersionFound", null);
            }

            // The compliance check runs on the reopened package, after the warnings above have
            // been logged.
            OptionPackageComplianceChecker.IsCompliant(optionPackageStore);

            progress.Progress(++curStep, "Analyzed package");

            progress.End();
        }

        /// <summary>
        /// Adds one dependency built from the default KRC version, then adds each of its versions
        /// with the same supported flag to the new dependency entry.
        /// </summary>
        private void AddDefaultKrcDependency()
        {
            var addDependencycommand = optionPackageStore.OptionPackageCommandProvider.GetCommand<IAddDependencyCommand>(null);
            var addDependencyVersionCommand = optionPackageStore.OptionPackageCommandProvider.GetCommand<IAddDependencyVersionCommand>(null);

            var defaultDependency =
                DependencyManager.GetDependencyFromSupportedKrcVersion(Constants.DefaultKrcVersion);

            // Execute returns the dependency it added, and the loop below uses it as the parent of
            // every version.
            var defaultKrcDependency = addDependencycommand.Execute(optionPackageStore, defaultDependency.Identifier,
                defaultDependency.DependencyType, defaultDependency.IgnoreDependencyInWoVOptionManagement);

            foreach (var version in defaultDependency.Versions)
            {
                addDependencyVersionCommand.Execute(optionPackageStore, defaultKrcDependency, version.IsSupported,
                    version.Version);
            }
        }
    }
}
