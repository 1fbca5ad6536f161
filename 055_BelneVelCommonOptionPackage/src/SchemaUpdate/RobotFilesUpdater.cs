/*
 * Moves robot program content, config content and module XML files from an option package's KRC
 * setup area into the catalog, as one of the schema updaters. ShouldUpdate checks whether the KRC
 * or Config folder under the robot folder holds anything. Failing that, it checks whether the data
 * folder holds a file matching the module XML pattern. Update obtains the object store and access
 * rights manager, then runs three move commands in fixed order. It reports one progress step after
 * each, to match GetProgressSteps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Common.OptionPackage.Commands;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class RobotFilesUpdater : IOptionPackageStoreUpdater
    {
        private readonly IOptionPackageStore optionPackageStore;

        public RobotFilesUpdater(IOptionPackageStore optionPackageStore)
        {
            this.optionPackageStore = optionPackageStore;
        }

        public string Message => Resources.UpdateOptionPackageDialogMoveableFilesToCatalogExists;
        public string IconResourceName => @"UpdaterPackagePrograms.png";

        public void Update(IProgress progress)
        {
            // Any exception from the commands is logged under the robot files label and swallowed,
            // so the updaters that follow in OptionPackageUpdater still run; moves not yet reached
            // are skipped.
            try
            {
                // Each guard logs a warning and returns before any progress is reported, so none
                // of the three steps is ticked.
                if (optionPackageStore == null)
                {
                    DebugLogger.WriteWarning(MessageCategory.General, "Update failed. OptionPackageStore is not valid");
                    return;
                }

                IObjectStore objectStore = optionPackageStore.ObjectStore;
                if (objectStore == null)
                {
                    DebugLogger.WriteWarning(MessageCategory.General, "Update failed. OptionPackageStore is not valid");
                    return;
                }

                IAccessRightsManager accessRightsManager = objectStore.GetService<IAccessRightsManager>();
                if (accessRightsManager == null)
                {
                    DebugLogger.WriteWarning(MessageCategory.General, "Update failed. AccessRightsManager is null");
                    return;
                }

                // The same command type runs with "KRC" here and "Config" below, matching the two
                // folders ShouldUpdate inspects; each call is followed by one progress step.
                MoveRoboterFilesToCatalogCommand moveRoboterFilesToCatalogCommand = new MoveRoboterFilesToCatalogCommand(objectStore, "KRC");
                moveRoboterFilesToCatalogCommand.Execute(optionPackageStore, accessRightsManager, progress);

                progress.Progress(1.0f);

                MoveRoboterFilesToCatalogCommand moveConfigFilesToCatalogCommand = new MoveRoboterFilesToCatalogCommand(objectStore, "Config");
                moveConfigFilesToCatalogCommand.Execute(optionPackageStore, accessRightsManager, progress);

                progress.Progress(1.0f);

                // Unlike the two moves above, this command gets no progress object; its step is
                // reported afterwards.
                MoveModulesXmlToCatalogCommand moveModulesXmlCommand = new MoveModulesXmlToCatalogCommand(objectStore, Constants.DataRootInExternalFilesRepository);
                moveModulesXmlCommand.Execute(optionPackageStore, accessRightsManager);

                progress.Progress(1.0f);
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError(
                    MessageCategory.General,
                    "ErrorUpdaterException",
                    typeof(Resources).FullName,
                    string.Format(Resources.ExecuteMessage, Resources.RobotFiles),
                    ex.Message);
            }
        }

        /// <summary>
        /// Must stay equal to the three Progress(1.0f) calls in Update, since OptionPackageUpdater
        /// sums these counts to size the progress range.
        /// </summary>
        public int GetProgressSteps()
        {
            return 3;
        }

        public bool ShouldUpdate()
        {
            try
            {
                var paths = new List<string>
                    {
                        Path.Combine(Constants.RelativeRoboterFolderPath, "KRC"),
                        Path.Combine(Constants.RelativeRoboterFolderPath, "Config")
                    };

                // Either folder holding at least one file or subfolder is enough; the module XML
                // check below runs only when both are empty or missing.
                if (paths.Any(krcFolderPath => ContainsFilesOrFolders(krcFolderPath, optionPackageStore.Current)))
                {
                    return true;
                }
                else
                {
                    string modulesXmlFolderPath = Path.Combine(Constants.RelativeKrcFolderPath, Constants.DataRootInExternalFilesRepository);
                    // The folder must exist before GetFolderByRelativePath is called; the && skips
                    // the lookup otherwise.
                    bool result = optionPackageStore.Current.KrcSetupDirectory.RelativeFolderPathExists(modulesXmlFolderPath) && HasFilesModulesXml(optionPackageStore.Current.KrcSetupDirectory.GetFolderByRelativePath(modulesXmlFolderPath));
                    return result;
                }
            }
            catch (Exception ex)
            {
                // A failure during the check is logged and treated as nothing to update.
                MessageLogger.WriteError(
                    MessageCategory.General,
                    "ErrorUpdaterException",
                    typeof(Resources).FullName,
                    string.Format(Resources.UpdateMessage, Resources.RobotFiles),
                    ex.Message);
            }

            return false;
        }

        private static bool HasFilesModulesXml(IOptionPackageDirectory dataFolder)
        {
            // The file name match ignores case and uses the shared module XML pattern.
            return dataFolder.Files.Any(f => Regex.IsMatch(f.Name, RegularExpressions.IsModuleXmlFileName, RegexOptions.IgnoreCase));
        }

        private static bool ContainsFilesOrFolders(string krcFolderPath, IOptionPackage optionPackage)
        {
            IOptionPackageDirectory setup = optionPackage.KrcSetupDirectory;
            // A missing folder counts as empty rather than raising an error.
            if (!setup.RelativeFolderPathExists(krcFolderPath))
            {
                return false;
            }

            IOptionPackageDirectory krcFolder = setup.GetFolderByRelativePath(krcFolderPath);
            return krcFolder.Directories.Any() || krcFolder.Files.Any();
        }
    }
}
