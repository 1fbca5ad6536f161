/*
 * Wizard page where the user picks a replacement robot from a robot catalog and, on Next, applies
 * its display name to all device controllers through IRobotExchangeLogic. On activation it
 * requires an open solution, removes temporary catalogs, loads the default catalogs, and then
 * reloads the catalog the user last chose if that file still exists. The user can pick another
 * catalog file in an open-file dialog; the choice is loaded, shown in
 * RobotExchangeCatalogViewModel and saved to the user configuration. Failing steps set hasError
 * and show an error message; a successful catalog load clears both. Cancel and Previous also clean
 * up temporary catalogs.
 */
using System;
using System.IO;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using System.Windows.Forms;
using JetBrains.Annotations;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View;
using BelneVel.RuntimeTools.Resources;
using Syritia.UIFramework;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels
{
    [ViewType(typeof(RobotExchangeView))]
    public class RobotExchangeViewModel : NotifyPropertyChanged, IWizardPageViewModel
    {
        #region Fields

        private readonly IRobotExchangeUserConfig userConfiguration;
        private readonly INavigationWizard wizard;
        private string activeRobotCatalogFullName;
        private ICommand changeRobotCatalogCommand;
        /// <summary>
        /// Start folder of the catalog dialog; after each pick it becomes the folder of the chosen
        /// file.
        /// </summary>
        private string dialogCatalogPath;
        private string hardcodedBarcodeNumber;
        /// <summary>
        /// Set by any failing step; reset only by a successful LoadCatalog. While true, Next,
        /// Previous and NavigateNextCommand are blocked.
        /// </summary>
        private bool hasError;
        private bool isCurrentPage;
        private bool isExpanded;
        /// <summary>
        /// In-memory copy of the last chosen catalog path; when empty, the property falls back to
        /// the user configuration.
        /// </summary>
        private string lastActiveRobotCatalogFullName;
        private IKinematicMachineReference selectedCatalogRobot;

        #endregion

        #region Constructors

        public RobotExchangeViewModel(INavigationWizard wizard, [JetBrains.Annotations.NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.wizard = wizard;
            Container = container;
            IsExpanded = false;

            CatalogService = container.Resolve<ICatalogService>();
            ObjectStore = container.Resolve<IObjectStore>();
            userConfiguration = container.Resolve<IRobotExchangeUserConfig>();
            RobotExchangeConfiguration = container.Resolve<IRobotExchangeConfiguration>();
            RobotExchangeWizard = wizard as RobotExchangeWizard;
            RobotExchangeLogic = container.Resolve<IRobotExchangeLogic>();

            RobotExchangeCatalogViewModel = new RobotExchangeCatalogViewModel(container);
            NavigateNextCommand = new RelayCommand(ExecuteNext, x => (!hasError));

            // Start folder: the remembered catalog path if any, otherwise a valid configured
            // default folder, otherwise the application's catalog folder.
            dialogCatalogPath = LastActiveRobotCatalogFullName
                ?? GetInitialCatalogPath();
        }

        public void OnCancel()
        {
            CleanupTemporaryCatalogs();
        }

        /// <summary>
        /// Temporary catalogs are removed before going back; whether going back is allowed at all
        /// is gated by CanDoPrevious.
        /// </summary>
        public bool Previous()
        {
            CleanupTemporaryCatalogs();
            return true;
        }

        public bool Finish()
        {
            return false;
        }

        #endregion

        #region INavigationPageViewModel

        public bool CanDoNext => SelectedCatalogRobot != null && !hasError;

        public bool CanDoPrevious => !hasError;

        public bool CanFinish => false;

        public bool CanDoCancel => true;

        public bool IsCurrentPage
        {
            get { return isCurrentPage; }
            set
            {
                if (isCurrentPage == value)
                {
                    return;
                }

                isCurrentPage = value;
                FirePropertyChanged(() => IsCurrentPage);
            }
        }

        public string DisplayName => RuntimeToolsResources.RuntimeTools_RoboterExchangeTitle;

        public IWizard Wizard => wizard;

        /// <summary>
        /// Returns false when no robot is selected or when the exchange throws; only the throw sets
        /// hasError and shows the error.
        /// </summary>
        public bool Next()
        {
            try
            {
                if (SelectedCatalogRobot != null)
                {
                    RobotExchangeLogic.ChangeRobotsInAllDeviceControllers(SelectedCatalogRobot.DisplayName);
                    return true;
                }
            }
            catch (Exception e)
            {
                hasError = true;
                wizard.ShowMessage.Invoke(MessageHelper.CreateErrorMessage(e));
            }

            return false;
        }

        public void OnActivate()
        {
            IsCurrentPage = true;

            try
            {
                if (!ObjectStore.Solution.IsOpen)
                {
                    // Thrown into the catch below, so a closed solution ends up as hasError plus
                    // an error message.
                    throw new InvalidOperationException("Solution must be opened in WorkVisual, when enter this wizard page");
                }

                // Temporary catalogs left from an earlier visit are removed before the default
                // catalogs are loaded.
                CleanupTemporaryCatalogs();
                RobotExchangeLogic.LoadDefaultCatalogs();
                // Shown path for the default catalog: catalog folder, plus active catalog name,
                // plus the catalog extension, normalized. For example, "C:\App\Catalogs", "Robots"
                // and ".ext" give "C:\App\Catalogs\Robots.ext".
                ActiveRobotCatalogFullName = Path.GetFullPath(Path.Combine(WorkVisualCatalogPath,
                    RobotExchangeLogic.ActiveRobotCatalog.DisplayName + CatalogService.GetCatalogExtension()));

                // A remembered catalog replaces the default only if its file still exists;
                // otherwise the default stays and no message appears.
                if (!string.IsNullOrEmpty(LastActiveRobotCatalogFullName) && File.Exists(LastActiveRobotCatalogFullName))
                {
                    // LoadCatalog handles its own errors, so the catalog switch and path update
                    // below still run after a failed load.
                    LoadCatalog(LastActiveRobotCatalogFullName);
                    ChangeRobotCatalog(Path.GetFileNameWithoutExtension(LastActiveRobotCatalogFullName));
                    ActiveRobotCatalogFullName = LastActiveRobotCatalogFullName;
                }
            }
            catch (Exception e)
            {
                hasError = true;
                wizard.ShowMessage.Invoke(MessageHelper.CreateErrorMessage(e));
            }
        }

        public void OnLeave()
        {
            IsCurrentPage = false;
        }

        #endregion

        public string ActiveRobotCatalogFullName
        {
            get { return activeRobotCatalogFullName; }
            set
            {
                if (value == activeRobotCatalogFullName)
                {
                    return;
                }

                activeRobotCatalogFullName = value;
                FirePropertyChanged(() => ActiveRobotCatalogFullName);
            }
        }

        public ICatalogService CatalogService { get; private set; }

        public ICommand ChangeRobotCatalogCommand
        {
            get
            {
                // Created on first read; it has no can-execute predicate, so it can always run.
                return changeRobotCatalogCommand ?? (changeRobotCatalogCommand = new RelayCommand(ChangeCatalog));
            }
        }

        public ISyritiaCommandManager CommandManager { get; set; }

        public IContainer Container { get; private set; }

        public string HardcodedBarcodeNumber
        {
            get { return hardcodedBarcodeNumber; }
            set
            {
                if (hardcodedBarcodeNumber == value)
                {
                    return;
                }

                hardcodedBarcodeNumber = value;
                FirePropertyChanged(() => HardcodedBarcodeNumber);
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                {
                    return;
                }

                isExpanded = value;
                FirePropertyChanged(() => IsExpanded);
            }
        }

        public ICommand NavigateNextCommand { get; private set; }

        public IObjectStore ObjectStore { get; private set; }

        public RobotExchangeCatalogViewModel RobotExchangeCatalogViewModel { get; set; }

        public IRobotExchangeConfiguration RobotExchangeConfiguration { get; private set; }

        public IRobotExchangeLogic RobotExchangeLogic { get; private set; }

        public RobotExchangeWizard RobotExchangeWizard { get; private set; }

        public IKinematicMachineReference SelectedCatalogRobot
        {
            get { return selectedCatalogRobot; }
            set
            {
                if (selectedCatalogRobot == value)
                {
                    return;
                }

                selectedCatalogRobot = value;
                FirePropertyChanged(() => SelectedCatalogRobot);
            }
        }

        /// <summary>
        /// Leading dots and then leading backslashes are stripped from the configured catalogs path
        /// before it is joined to the startup folder; for example, ".\Catalogs" becomes "Catalogs"
        /// and then "&lt;startup&gt;\Catalogs".
        /// </summary>
        public string WorkVisualCatalogPath => Path.Combine(TheApplication.ApplicationStartupPath,
            CatalogService.GetCatalogsPath().TrimStart('.').TrimStart('\\'));

        /// <summary>
        /// Getter prefers the in-memory value over the stored one; setter updates both and writes
        /// the user configuration at once.
        /// </summary>
        private string LastActiveRobotCatalogFullName
        {
            get
            {
                if (!string.IsNullOrEmpty(lastActiveRobotCatalogFullName))
                {
                    return lastActiveRobotCatalogFullName;
                }

                return userConfiguration.LastActiveRobotCatalogFullName;
            }

            set
            {
                userConfiguration.LastActiveRobotCatalogFullName
                    = lastActiveRobotCatalogFullName
                    = value;

                userConfiguration.WriteConfiguration();
            }
        }

        public string GetExchangeRobot(string identifier)
        {
            // The serial-number service is resolved from the container on every call.
            return Container.Resolve<IRobotExchangeSerialNumber>().GetExchangeRobot(identifier);
        }

        /// <summary>
        /// Cancelling the dialog or picking a file that no longer exists changes nothing. Otherwise
        /// it cleans up temporary catalogs, remembers the folder, loads and shows the catalog, and
        /// stores the path as active and as last used.
        /// </summary>
        private void ChangeCatalog(object obj)
        {
            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = dialogCatalogPath,
                Multiselect = false,
                Title = RuntimeToolsResources.ExchangeRobot_SelectAlternativeRobotCatalog,
                Filter = string.Format("Catalogs(*{0})|*{0}", CatalogService.GetCatalogExtension())
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var catalogFullName = openFileDialog.FileName;

            if (!File.Exists(catalogFullName))
            {
                return;
            }

            CleanupTemporaryCatalogs();

            var newCatalogName = Path.GetFileNameWithoutExtension(catalogFullName);
            dialogCatalogPath = Path.GetDirectoryName(catalogFullName);

            LoadCatalog(catalogFullName);
            ChangeRobotCatalog(newCatalogName);
            ActiveRobotCatalogFullName = catalogFullName;
            LastActiveRobotCatalogFullName = catalogFullName;
        }

        private void ChangeRobotCatalog(string newRobotCatalogName)
        {
            RobotExchangeCatalogViewModel.ChangeRobotCatalog(newRobotCatalogName);
        }

        /// <summary>
        /// Errors are caught here, so callers carry on after a failed cleanup with hasError set.
        /// </summary>
        private void CleanupTemporaryCatalogs()
        {
            try
            {
                RobotExchangeLogic.CleanupTemporaryCatalogs();
            }
            catch (Exception e)
            {
                hasError = true;
                wizard.ShowMessage.Invoke(MessageHelper.CreateErrorMessage(e));
            }
        }

        private void ExecuteNext(object obj)
        {
            if (Next())
            {
                wizard.NavigateToNextPage();
            }
        }

        private string GetInitialCatalogPath()
        {
            var customCatlogPath = RobotExchangeConfiguration.DefaultCatalogPath;

            // The configured folder counts only if it is non-empty and exists on disk.
            if (!string.IsNullOrEmpty(customCatlogPath) && Directory.Exists(customCatlogPath))
            {
                return customCatlogPath;
            }

            return WorkVisualCatalogPath;
        }

        /// <summary>
        /// Splits the full path into the catalog name without extension and its folder for the
        /// logic call. On success it clears hasError and the wizard message (null); this is the
        /// only place in the class that resets hasError.
        /// </summary>
        private void LoadCatalog(string catalogFullName)
        {
            try
            {
                var newRobotCatalogName = Path.GetFileNameWithoutExtension(catalogFullName);
                var newRobotCatalogDir = Path.GetDirectoryName(catalogFullName);

                RobotExchangeLogic.LoadRobotCatalog(newRobotCatalogName, newRobotCatalogDir);
                hasError = false;
                wizard.ShowMessage.Invoke(null);
            }
            catch (Exception e)
            {
                hasError = true;
                wizard.ShowMessage.Invoke(MessageHelper.CreateErrorMessage(e));
            }
        }
    }
}
