using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.BrisaLio.ProjectManager;
using BelneVel.BrisaLio.Properties;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

namespace BelneVel.BrisaLio
{
    /// <summary>
    ///     Members the other pieces of the component call: window constants, command states, catalogs, editors and
    ///     the project manager dialog.
    /// </summary>
    public partial class BrisaLioComponent
    {
        private const int SW_MAXIMIZE = SwShowmaximized;
        private const short SWP_NOSIZE = SwpNosize;
        private const short SWP_NOZORDER = SwpNozorder;

        /// <summary>
        ///     Values written under <see cref="ResetConfigurationName" /> by the reset configuration command.
        /// </summary>
        private enum ResetType
        {
            None = 0,
            RestoreDefault = 1
        }

        /// <summary>
        ///     Gets the project manager dialog, created on first use.
        /// </summary>
        private ProjectManagerForm Pmf
            => projectManagerForm ?? (projectManagerForm = new ProjectManagerForm(ProjectExplorerUtilitiesProvider, ProjectTemplatesManager, ObjectStore));

        /// <summary>
        ///     Gets the application path service.
        /// </summary>
        internal ISyritiaApplicationPathService PathService
            => pathService ?? (pathService = ComponentFramework.GetService(typeof(ISyritiaApplicationPathService)) as ISyritiaApplicationPathService);

        private static CommandStates AlwaysActiveState()
        {
            return CommandStates.Enabled;
        }

        private static CommandStates AlwaysActiveStateWithParams(object context, params object[] parameters)
        {
            return CommandStates.Enabled;
        }

        private CommandStates CanDoFullScreen()
        {
            // Full screen is offered while it is on (to switch back) or when a full-screen workspace exists.
            if (originalWorkspaceBeforeFullScreen != null)
            {
                return CommandStates.Enabled;
            }

            return WorkspaceManager != null && WorkspaceManager.Workspaces.Any(w => w.SystemName == "WorkspaceFullScreen")
                ? CommandStates.Enabled
                : CommandStates.Invisible;
        }

        private static void CloseEditor(IEditorFrame2 editor, bool withoutCheck)
        {
            if (withoutCheck)
            {
                editor.CloseWithoutCheck();
            }
            else
            {
                editor.Close();
            }
        }

        private void ActivateSolutionViewControlBar()
        {
            if (UiFramework2 == null)
            {
                return;
            }

            UiFramework2.ControlBarFrameDictionary.TryGetValue("SolutionView", out IControlBarFrame2 solutionView);
            if (solutionView != null)
            {
                solutionView.Visible = true;
                solutionView.Activate();
            }
        }

        private void ChangeProjectProperties()
        {
            ShowProjectManagerDialog(ProjectManagerFunction.Recent);
        }

        private void AddCatalog()
        {
            var catalogsView = new Catalogs.Views.CatalogsView(new Catalogs.ViewModels.CatalogsViewModel(Site));
            ShowDialog(catalogsView, Catalogs.Resources.CatalogsViewResources.catalogsTitle);
        }

        /// <summary>
        ///     Adds the container catalog of the catalog directory to the open solution unless it holds it already.
        /// </summary>
        private void AddContainerCatalog(string catalogName, string catalogFileName)
        {
            if (!ObjectStore.Solution.IsOpen || ObjectStore.Solution.Catalogs.ContainsKey(catalogName))
            {
                return;
            }

            string catalogPath = Path.Combine(GetCatalogDirectory(), catalogFileName);
            if (!File.Exists(catalogPath))
            {
                return;
            }

            try
            {
                ObjectStore.Solution.AddCatalog(catalogPath);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                BrisaLioLog.AddError("CatalogCouldNotBeAdded", catalogPath);
            }
        }

        /// <summary>
        ///     Adds the catalogs found for missing ones while opening and the catalogs of the installed options.
        /// </summary>
        private void AddAllOptionCatalogsAndMissedCatalogs(bool fileSuccessfullyOpened)
        {
            if (!ObjectStore.Solution.IsOpen)
            {
                return;
            }

            var catalogPaths = new List<string>(catalogsToAdd ?? Enumerable.Empty<string>());
            catalogsToAdd?.Clear();
            foreach (var optionPackage in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.InternalUserAccessible))
            {
                string optionCatalog = Path.Combine(OptionPackageAccess.Instance.OptionPackageDirectory, optionPackage.Name, optionPackage.Name + ".afc");
                if (File.Exists(optionCatalog))
                {
                    catalogPaths.Add(optionCatalog);
                }
            }

            foreach (var catalogPath in catalogPaths.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                if (ObjectStore.Solution.Catalogs.ContainsKey(Path.GetFileNameWithoutExtension(catalogPath)))
                {
                    continue;
                }

                try
                {
                    ObjectStore.Solution.AddCatalog(catalogPath);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    BrisaLioLog.AddError("CatalogCouldNotBeAdded", catalogPath);
                }
            }

            // A new solution gets its catalogs saved with it; an opened one keeps them until the user saves.
            if (fileSuccessfullyOpened && catalogPaths.Count > 0)
            {
                ObjectStore.Solution.Save();
            }
        }

        /// <summary>
        ///     Logs each catalog the solution knows that is not loaded.
        /// </summary>
        private void CheckAllCatalogsAreLoaded()
        {
            if (!ObjectStore.Solution.IsOpen || !(ObjectStore.Solution is ISolutionInfoService))
            {
                return;
            }

            foreach (var catalogLabel in SolutionMetadataManager.GetSolutionKnownCatalogs(ObjectStore.Solution))
            {
                if (!ObjectStore.Solution.Catalogs.ContainsKey(catalogLabel.DisplayName))
                {
                    BrisaLioLog.AddWarning("CatalogNotLoaded", catalogLabel.DisplayName);
                }
            }
        }

        /// <summary>
        ///     Logs each option of the controller that no installed option package serves in the needed version.
        /// </summary>
        private void CheckAndLogNotCompatibleOptions(IDeviceController controller)
        {
            var installed = OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.InternalUserAccessible).ToList();
            foreach (IOptionDescription option in controller.Options)
            {
                var package = installed.FirstOrDefault(p => string.Equals(p.Name, option.Identifier, StringComparison.OrdinalIgnoreCase));
                if (package == null || (option.MinVersion != null && package.Version.NormalizeVersion() < option.MinVersion.NormalizeVersion()))
                {
                    BrisaLioLog.AddWarning("OptionNotCompatible", option.Identifier, controller.DisplayName);
                }
            }
        }

        /// <summary>
        ///     Asks to save the project and reset the active controller before a command changes it.
        /// </summary>
        private bool UserAgreesToSaveAndResetActiveController(string commandName)
        {
            if (AskQuestion(string.Format(Resources.SaveAndResetActiveControllerQuestion, commandName), Answer.YesNo) != Answer.Yes)
            {
                return false;
            }

            if (!SaveSolution())
            {
                return false;
            }

            ActiveControllerContext.Value = null;
            return true;
        }

        /// <summary>
        ///     Opens the project named in a TCI call; false when there is none to open.
        /// </summary>
        private bool HandleTCICall(string projectPath)
        {
            return !string.IsNullOrEmpty(projectPath) && File.Exists(projectPath) && OpenSolutionFromFile(projectPath);
        }

        /// <summary>
        ///     Converts an archive project of the older format and opens the result.
        /// </summary>
        internal bool ConvertAndOpenAszFile(string sourceFileName)
        {
            return OpenSolutionFromFile(sourceFileName, true);
        }
    }
}
