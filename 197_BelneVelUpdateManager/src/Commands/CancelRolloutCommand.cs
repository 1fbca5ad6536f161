/*
 * Cancels either a whole rollout or only the targets selected in the view, depending on a boolean
 * passed as the first command parameter. GetCommandState and OnExecute both get the rollout and
 * the selection from the command mediator, and both use IsCancelAllCommand to pick the mode.
 * Before the whole rollout is cancelled, the user is asked to confirm, unless the stored rollout
 * manager configuration section turns that off. The dialog's checkbox result is written back to
 * that section. The configurationSection field is filled by ReadConfiguration and used by
 * SaveConfiguration, so the read must come first.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Command which cancels a rollout
    /// </summary>
    public class CancelRolloutCommand : Command
    {
        private readonly ICommandMediator commandMediator;
        private readonly ISyritiaConfigurationService configurationService;

        private readonly ConfirmationDialogWithCheckbox.IConfirmationDialogWithCheckboxLauncher
            confirmationDialogWithCheckboxLauncher;

        private readonly IMessageLogger messageLogger;
        /// <summary>
        /// Holds the section from the last ReadConfiguration call. It stays null until
        /// ConfirmRolloutCancellation has run once, so SaveConfiguration may only run after a read.
        /// </summary>
        private RolloutManagerConfigurationSection configurationSection;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelRolloutCommand"/> class.
        /// </summary>
        /// <param name="commandMediator">The command mediator.</param>
        /// <param name="confirmationDialogWithCheckboxLauncher">The confirmation dialog launcher.</param>
        /// <param name="configurationService">The SYRITIA configuration service.</param>
        /// <param name="messageLogger">The message logger.</param>
        public CancelRolloutCommand([NotNull] ICommandMediator commandMediator,
            [NotNull] ConfirmationDialogWithCheckbox.IConfirmationDialogWithCheckboxLauncher
                confirmationDialogWithCheckboxLauncher,
            [NotNull] ISyritiaConfigurationService configurationService, [NotNull] IMessageLogger messageLogger)
        {
            this.commandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
            this.confirmationDialogWithCheckboxLauncher = confirmationDialogWithCheckboxLauncher ??
                                                          throw new ArgumentNullException(
                                                              nameof(confirmationDialogWithCheckboxLauncher));
            this.configurationService = configurationService ??
                                        throw new ArgumentNullException(nameof(configurationService));
            this.messageLogger = messageLogger ?? throw new ArgumentNullException(nameof(messageLogger));
            OriginalName = "UpdateManager.CancelRollout";
        }

        /// <summary>
        /// Gets the state of the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The command state.</returns>
        /// <remarks>The parameter bool indicates whether to cancel the whole rollout or only the selected targets.</remarks>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Cancelling is never offered in the update monitor, whatever the rollout or
            // selection.
            if (commandMediator.IsUpdateMonitor()) return CommandStates.Disabled;

            var rollout = commandMediator.GetRollout();
            if (rollout == null) return CommandStates.Disabled;

            // Whole-rollout mode only asks the rollout. Selection mode below also needs at least
            // one selected target that the rollout can cancel.
            if (IsCancelAllCommand(parameters))
            {
                if (!rollout.CanCancel())
                    return CommandStates.Disabled;
                return CommandStates.Executable;
            }

            // The selected rows are mapped to their Target values, so the same list can go to
            // CanCancel and later to Cancel.
            var selectedTargets = commandMediator.GetSelectedRolloutTargets().Select(t => t.Target).ToList();
            if (!selectedTargets.Any() || !rollout.CanCancel(selectedTargets))
                return CommandStates.Disabled;

            return CommandStates.Executable;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            var rollout = commandMediator.GetRollout();

            if (IsCancelAllCommand(parameters))
            {
                // If the user declines, nothing is cancelled or logged.
                if (!ConfirmRolloutCancellation())
                    return;

                // Checked again after confirmation: if cancelling is no longer allowed when the
                // user confirms, the rollout is left as it is and no info message is logged.
                if (rollout.CanCancel())
                {
                    rollout.Cancel();
                    messageLogger.AddInfo("CancellationAllRequested");
                }
                return;
            }

            var selectedTargets = commandMediator.GetSelectedRolloutTargets().Select(t => t.Target).ToList();

            // Repeats the checks from GetCommandState, so an empty selection or targets the
            // rollout cannot cancel end the command without a message.
            if (!selectedTargets.Any() || !rollout.CanCancel(selectedTargets))
                return;

            rollout.Cancel(selectedTargets);
            messageLogger.AddInfo("CancellationSelectedRequested");
        }

        private bool ConfirmRolloutCancellation()
        {
            // The section is read again on every call rather than kept from an earlier run.
            ReadConfiguration();
            if (configurationSection.IsRolloutCancellationConfirmationDisabled)
                return true;

            var askAgainCheckBoxResult = Resources.RolloutStartConfirmationCheckBoxText;
            // The checkbox state comes back through the out parameter and is saved whatever the
            // user answers, so ticking it and choosing No still turns off later confirmations.
            var cancelRolloutSelected = confirmationDialogWithCheckboxLauncher.Show(
                Resources.CancelRollout,
                Resources.RolloutCancellationConfirmationMessage,
                askAgainCheckBoxResult,
                 out bool ratalationCheckBoxResult);
            SaveConfiguration(ratalationCheckBoxResult);
            // Only an explicit Yes counts as confirmation; any other dialog result gives false.
            return cancelRolloutSelected == LandaliaMessageBoxResult.Yes;
        }

        private static bool IsCancelAllCommand(object[] parameters)
        {
            // A null or empty parameter array means selection mode.
            if (parameters == null || !parameters.Any())
                return false;

            // Only a boxed bool in the first slot is read. True gives whole-rollout mode; false,
            // null or a non-bool value gives selection mode. Later parameters are ignored.
            return (parameters.First() as bool?) ?? false;
        }
        
        private void ReadConfiguration()
        {
            var readConfiguration =
                configurationService.ReadConfiguration(RolloutManagerConfigurationSection.SectionName);
            // The as cast turns both a missing section and one of another type into null, which
            // falls through to the default below.
            configurationSection = readConfiguration as RolloutManagerConfigurationSection;
            if (configurationSection != null)
                return;

            // This default keeps confirmation on and is not written back here. It is only stored
            // if SaveConfiguration later sees a different value.
            configurationSection = new RolloutManagerConfigurationSection
            {
                IsRolloutCancellationConfirmationDisabled = false
            };
        }

        private void SaveConfiguration(bool isConfirmationDisabled)
        {
            // Skips the write when nothing changed. For example, the default false with the
            // checkbox left unticked causes no write.
            if (configurationSection.IsRolloutCancellationConfirmationDisabled == isConfirmationDisabled)
                return;

            configurationSection.IsRolloutCancellationConfirmationDisabled = isConfirmationDisabled;
            configurationService.WriteConfiguration(RolloutManagerConfigurationSection.SectionName,
                configurationSection);
        }
    }
}
