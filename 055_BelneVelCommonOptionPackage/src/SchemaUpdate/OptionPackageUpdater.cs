/*
 * Decides which schema updaters apply to the current option package and runs them.
 * BuildOptionPackageUpdateInfo returns null when the package lacks a setup or uninstall INI path.
 * Otherwise it asks twelve updaters whether they should run and keeps those that say yes, in array
 * order. Update sizes one progress range for an optional .kop backup plus every kept updater's
 * steps, then calls the updaters in that same order. DefaultUpdate is a separate path that only
 * refreshes dependencies.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Components;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.OptionPackageBehavior;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.Common.OptionPackage.Validation;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal static class OptionPackageUpdater
    {
        internal static OptionPackageUpdateInfo BuildOptionPackageUpdateInfo(IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            IOptionPackage optionPackage = optionPackageStore.Current;

            if (string.IsNullOrEmpty(optionPackage.GetSetupIniPath()) || string.IsNullOrEmpty(optionPackage.GetUninstallSetupIniPath()))
            {
                return null;
            }

            // The array order is the order in which Update later runs the selected updaters, so
            // moving an entry changes which updates happen first.
            var allUpdaters = new IOptionPackageStoreUpdater[]
            {
                new RobotFilesUpdater(optionPackageStore),
                new UserTechUpdater(optionPackage),
                new CertificatesUpdater(optionPackage),
                new TemplateUpdate.TemplatesUpdater(optionPackage),
                new FileManipulationUpdate.FileManipulationUpdater(optionPackage),
                new DependenciesUpdater(optionPackageStore, optionPackageCommandProvider),
                new SmartHmiPluginUpdater(optionPackage),
                new KxrUpdater(optionPackage),
                new RegistryUpdate.RegistryUpdater(optionPackage),
                new COMRegistry.COMRegistrationUpdater(optionPackage),
                new TraceUpdater(optionPackage),
                new DriverOFilesUpdater(optionPackage)
            };

            var currentOPUpdateInfo = new OptionPackageUpdateInfo
                                      {
                                          IsOldSchemaVersion = SchemaVersionChecker.IsOldSchemaVersion(
                                              optionPackage.SchemaVersion,
                                              Constants.MinMoveFilesToOptionVersion)
                                      };

            // ShouldUpdate is called once per updater here; updaters returning false never appear
            // in the result.
            foreach (var updater in allUpdaters.Where(updater => updater.ShouldUpdate()))
            {
                currentOPUpdateInfo.Updaters.Add(updater);
            }

            return currentOPUpdateInfo;
        }

        internal static void Update(OptionPackageUpdateInfo updateInfo, IOptionPackageStore optionPackageStore, IProgress progress)
        {
            try
            {
                // The backup step is counted whether or not GenerateBackup is set; for example,
                // two updaters reporting 3 and 2 steps give a range of 6.
                int progressSteps =
                    GetCreateKopBackUpProgressSteps()
                    + updateInfo.Updaters.Sum(updater => updater.GetProgressSteps());

                progress.Begin(Resources.UpdateProgressName, progressSteps);

                if (updateInfo.GenerateBackup)
                {
                    CreateKopBackup(optionPackageStore.KopPath, progress);
                }

                foreach (var updater in updateInfo.Updaters)
                {
                    updater.Update(progress);
                }
            }
            finally
            {
                // Runs even when an updater throws, so the range opened by Begin is closed before
                // the exception propagates.
                progress.End();
            }
        }

        internal static void Update(OptionPackageUpdateInfo updateInfo, IOptionPackageStore optionPackageStore)
        {
            Update(updateInfo, optionPackageStore, optionPackageStore.ObjectStore.GetService<IProgress>());
        }

        internal static bool DefaultUpdate(IOptionPackage optionPackage, IOptionPackageStore optionPackageStore, IOptionPackageCommandProvider optionPackageCommandProvider)
        {
            bool result = false;

            // Both dependency refreshes run only when the package metadata calls for it, supported
            // KRC version first and version INI second. The return value tells the caller whether
            // they ran.
            if (DependencyManager.IsUpdateFromSupportedKrcVersionRequired(optionPackage.MetaData))
            {
                DependenciesUpdater.UpdateDependencyFromSupportedKrcVersion(optionPackageStore, optionPackageCommandProvider);
                DependenciesUpdater.UpdateDependenciesFromVersionIni(optionPackageStore, optionPackageCommandProvider);

                result = true;
            }

            return result;
        }

        internal static void CreateKopBackup(string kopPath, IProgress progress)
        {
            try
            {
                // For C:\Packages\Arm.kop the backup is C:\Packages\Arm_backup.kop; an existing
                // backup is overwritten by the copy.
                var kopBackupPath = Path.Combine(
                    Path.GetDirectoryName(kopPath),
                    $"{Path.GetFileNameWithoutExtension(kopPath)}_backup.kop");

                File.Copy(kopPath, kopBackupPath, true);

                // Make the new backup file readable and wtiteable
                FileInfo fileInfo = new FileInfo(kopBackupPath);
                // File.Copy keeps the source attributes, so a read-only .kop would give a
                // read-only backup; clearing the flag lets the next run overwrite it.
                fileInfo.IsReadOnly = false;

                // Reports the single backup step. If the copy fails with an IOException this tick
                // is skipped, and exceptions of other types are not caught here.
                progress.Progress(1.0f);
            }
            catch (IOException)
            {
                // We silently ignore the fact that no backup could be generated, since some File Managers (e.g. Notepad++) place a lock on the kop file. Easiest way: close the open file and retry the startup.
            }
        }

        private static int GetCreateKopBackUpProgressSteps()
        {
            return 1;
        }
    }
}
