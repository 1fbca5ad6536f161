/*
 * Builds the rollout management dialog's view model from the component's container services, fills
 * it with the stored rollouts, hands it to the dialog's view and shows the dialog. The view
 * manager is created once and reused, while a fresh view model and fresh command factories are
 * built each time the dialog opens. After the show call returns, the rollouts in the list that
 * were not opened are disposed.
 */
using Syritia.Components;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Commands;
using BelneVel.UpdateManager.Commands.RolloutManager;
using BelneVel.UpdateManager.ConfirmationDialogWithCheckbox;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager
{
    /// <summary>
    /// The rollout management dialog (command UpdateManager.OpenRollout): the stored rollouts listed by a
    /// <see cref="RolloutManagementViewModel"/> over the component's persistence and rollout manager.
    /// </summary>
    public partial class UpdateManagerComponent
    {
        /// <summary>
        /// Created on first access to RolloutManagementViewManager and reused for every later
        /// opening of the dialog.
        /// </summary>
        private IRolloutManagementViewManager rolloutManagementViewManager;

        /// <summary>
        /// Gets the view manager of the rollout management dialog.
        /// </summary>
        public IRolloutManagementViewManager RolloutManagementViewManager =>
            rolloutManagementViewManager ?? (rolloutManagementViewManager = new RolloutManagementViewManager(container.Resolve<ITheApplication>()));

        /// <summary>
        /// Lists the stored rollouts in the rollout management dialog and shows it.
        /// </summary>
        public void OpenRolloutManagerDialog()
        {
            // A new view model for each opening, so no selection or edit state carries over from
            // an earlier dialog.
            var viewModel = CreateRolloutManagementViewModel();
            // The list is filled before the view gets its DataContext, so the bindings find the
            // rollouts when they attach.
            viewModel.CreateRolloutList();
            RolloutManagementViewManager.View.DataContext = viewModel;
            RolloutManagementViewManager.ShowRolloutManagementView();
            // Runs only once ShowRolloutManagementView has returned; at that point the listed
            // rollouts that were not opened are disposed.
            viewModel.DisposeNotOpenedRollouts();
        }

        /// <summary>
        /// Builds the dialog's view model with its command factories from the component's services.
        /// </summary>
        internal RolloutManagementViewModel CreateRolloutManagementViewModel()
        {
            var persistence = container.Resolve<IUpdateManagerPersistence>();
            var messageBox = container.Resolve<ILandaliaMessageBoxLauncher>();
            var fileSystemAccess = container.Resolve<IFileSystemAccess>();
            var applicationParams = new ApplicationParams(
                (ISyritiaConfigurationService)GetService(typeof(ISyritiaConfigurationService)),
                new ConfirmationDialogWithCheckboxLauncher(),
                messageBox,
                container.Resolve<ITheApplication>());
            var rolloutManagerParams = new RolloutManagerParams(container.Resolve<ICommandMediator>(), RolloutManager);
            // The same export factory goes both to the settings factory and to the view model.
            var exportFactory = new ExportRolloutCommandFactory(new SaveFileDialogWrapper(), persistence, fileSystemAccess, new FileSystemRightsChecker(), messageBox, new FolderBrowserDialogWrapper());
            // Built before the import factory because that factory needs it to create view models
            // for imported rollouts.
            var settingsFactory = new RolloutSettingsViewModelFactory(persistence, RolloutManager, ImportDistributionDialog, messageBox, exportFactory);
            var importFactory = new ImportRolloutCommandFactory(
                fileSystemAccess,
                messageBox,
                new OpenFileDialogWrapper(new Microsoft.Win32.OpenFileDialog()),
                container.Resolve<IRolloutDirectory>(),
                new FileInfoFactory(),
                settingsFactory,
                persistence);
            // Passes this component to the view model together with the persistence, the factories
            // and both parameter bundles.
            return new RolloutManagementViewModel(this, persistence, exportFactory, applicationParams, rolloutManagerParams, importFactory);
        }
    }
}
