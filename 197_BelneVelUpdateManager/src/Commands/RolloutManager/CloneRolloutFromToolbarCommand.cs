/*
 * Clones the rollout supplied by the command mediator and opens the rollout management view on the
 * clone. Unlike the dialog variant, it takes no parameter and holds its own management view model.
 * It takes the names to avoid from the rollout directories on disk, not from the view model's
 * rollout list. Execute shows an error and stops when the mediator returns no rollout. Otherwise
 * it builds the clone's view model through RolloutCommandHelper, binds the view to the management
 * view model and shows the view.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.Client;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    public class CloneRolloutFromToolbarCommand : ParameterlessCommandBase
    {
        private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;
        private readonly IRolloutManagementViewModel rolloutManagementViewModel;
        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;
        private readonly ICommandMediator commandMediator;
        private readonly IRolloutManagementViewManager viewManager;
        private readonly IRolloutDirectory rolloutDirectory;

        /// <summary>
        /// All six dependencies are required, and the first null one raises ArgumentNullException
        /// with its parameter name.
        /// </summary>
        public CloneRolloutFromToolbarCommand([NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory, [NotNull] IRolloutManagementViewModel rolloutManagementViewModel, [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher, [NotNull] ICommandMediator commandMediator, [NotNull] IRolloutManagementViewManager viewManager, [NotNull] IRolloutDirectory rolloutDirectory)
        {
            this.rolloutSettingsViewModelFactory = rolloutSettingsViewModelFactory ?? throw new ArgumentNullException(nameof(rolloutSettingsViewModelFactory)); 
            this.rolloutManagementViewModel = rolloutManagementViewModel ?? throw new ArgumentNullException(nameof(rolloutManagementViewModel));
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher ?? throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
            this.commandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
            this.viewManager = viewManager ?? throw new ArgumentNullException(nameof(viewManager));
            this.rolloutDirectory = rolloutDirectory ?? throw new ArgumentNullException(nameof(rolloutDirectory));
        }

        /// <summary>
        /// This command can always be executed.
        ///</summary>
        /// <returns>The evaluation result.</returns>
        public override bool CanExecute()
        {
            // Nothing is checked here. A missing rollout is reported by an error message in
            // Execute instead of disabling the command.
            return true;
        }

        /// <summary>
        /// Clones the selected rollout from RolloutModuleDialog and reinitializes the RolloutModuleDialog.
        ///</summary>
        public override void Execute()
        {
            var rolloutFromCommitList = commandMediator.GetRollout();

            if (rolloutFromCommitList == null)
            {
                landaliaMessageBoxLauncher.Show(Properties.Resources.CreateRolloutUnknownError, LandaliaMessageBoxMessageType.Error);
                return;
            }
            
            var rolloutDirectories = rolloutDirectory.GetRolloutDirectories();
            // The directory names become the reserved names for the clone. For example,
            // directories A and B give the array ["A", "B"].
            var rolloutDirectoryNames = rolloutDirectories.Select(d => d.Name).ToArray();

            var clonedRolloutViewModel = RolloutCommandHelper.CreateViewModelForClonedRollout(rolloutFromCommitList, rolloutManagementViewModel, rolloutSettingsViewModelFactory, rolloutDirectoryNames);

            // The data context is assigned before the view is shown, so the view is bound to the
            // management view model when it opens on the clone.
            viewManager.View.DataContext = rolloutManagementViewModel;
            viewManager.ShowRolloutManagementView(clonedRolloutViewModel);
        }


    }
}
