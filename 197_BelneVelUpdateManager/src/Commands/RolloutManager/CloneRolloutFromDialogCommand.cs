/*
 * Clones every rollout selected in a rollout management view model and marks each clone as
 * selected. The constructor takes its services out of two parameter bundles. Execute passes the
 * view model and all those services to RolloutCommandHelper to get rollout instances for the
 * selection. It then has the same helper build a view model for each instance and select it.
 * CanExecute leaves the validation and unsaved-changes check entirely to the helper.
 */
using System;
using System.Linq;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;

using JetBrains.Annotations;

using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.AFApplicationCore.Contracts;
using Syritia.Components;


namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    public class CloneRolloutFromDialogCommand : CommandWithParameterBase
    {
        /// <summary>
        /// Apart from the factory, these services are held only to be passed to
        /// RolloutCommandHelper in Execute.
        /// </summary>
        private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;
        private readonly IRolloutManager rolloutManager;
        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;
        private readonly ICommandMediator commandMediator;
        private readonly ITheApplication theApplication;
        private readonly ISyritiaConfigurationService configurationService;
        private readonly IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher;

        /// <summary>
        /// The two bundles are null-checked explicitly and the factory through ??. The members read
        /// from the bundles are stored without checks, so a bundle with a null member leaves the
        /// matching field null.
        /// </summary>
        public CloneRolloutFromDialogCommand([NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory,[NotNull] IApplicationParams applicationParams,[NotNull] IRolloutManagerParams rolloutManagerParams)
        {

            if (applicationParams == null)
            {
                throw new ArgumentNullException(nameof(applicationParams));
            }

            if (rolloutManagerParams == null)
            {
                throw new ArgumentNullException(nameof(rolloutManagerParams));
            }
            
            this.rolloutSettingsViewModelFactory = rolloutSettingsViewModelFactory ?? throw new ArgumentNullException(nameof(rolloutSettingsViewModelFactory));
            rolloutManager = rolloutManagerParams.RolloutManager;
            landaliaMessageBoxLauncher = applicationParams.MessageBoxLauncher;
            commandMediator = rolloutManagerParams.CommandMediator;
            theApplication = applicationParams.TheApplication;
            configurationService = applicationParams.ConfigurationService;
            confirmationDialogWithCheckboxLauncher = applicationParams.ConfirmationDialogWithCheckboxLauncher;
        }


        /// <summary>
        /// This command can only be executed, if the modification state is "no validation error" and  "no unsaved modification".
        ///</summary>
        /// <param name="parameter">Represents the IRolloutManagementViewModel.</param>
        /// <returns>The evaluation result.</returns>
        public override bool CanExecute(object parameter)
        {
            return RolloutCommandHelper.CanExecuteCommandIfNoValidationErrorAndNoUnSavedModifications(parameter);
        }

        /// <summary>
        /// Clones the selected rollouts and sets each cloned rollout as selected.
        ///</summary>
        /// <param name="parameter">Represents the IRolloutManagementViewModel.</param>
        public override void Execute(object parameter)
        {
            // Any other parameter type, including null, makes Execute a silent no-op.
            if (!(parameter is IRolloutManagementViewModel rolloutManagementViewModel))
            {
                return;
            }

            var newRollouts = RolloutCommandHelper
                .GetOpenedRolloutInstancesForAllSelectedRollouts(rolloutManagementViewModel, landaliaMessageBoxLauncher, rolloutManager, commandMediator, theApplication, configurationService, confirmationDialogWithCheckboxLauncher);

            // A null result and an empty result both end the command without selecting anything.
            if (newRollouts == null || !newRollouts.Any())
            {
                return;
            }
            
            foreach (var newRollout in newRollouts)
            {
                // The existing names are passed so the helper can avoid them. The array is re-read
                // from Rollouts on each pass, not once before the loop, so it reflects any change
                // the previous pass made to that collection.
                var clonedRolloutViewModel = RolloutCommandHelper.CreateViewModelForClonedRollout(newRollout, rolloutManagementViewModel, rolloutSettingsViewModelFactory, rolloutManagementViewModel.Rollouts.Select(r => r.Name).ToArray());
                RolloutCommandHelper.SetNewRolloutAsSelected(clonedRolloutViewModel, rolloutManagementViewModel);
            }
        }
    }
}
