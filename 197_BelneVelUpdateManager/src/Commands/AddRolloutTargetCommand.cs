using System;
using System.Windows;

using Syritia.Components;

using JetBrains.Annotations;

using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.RolloutManagement;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Places a command to add a new target to the rollout.
    /// </summary>
    public class AddRolloutTargetCommand : Command
    {
        [NotNull]
        private readonly ICommandMediator commandMediator;
        private readonly IAddTargetDialog selectTarget;

        /// <summary>
        /// Creates a new instance of <see cref="AddRolloutTargetCommand"/>.
        /// </summary>
        /// <param name="commandMediator">Used for interaction with the update manager page.</param>
        /// <param name="selectTarget">Opens a dialog to select a new target.</param>
        public AddRolloutTargetCommand([NotNull] ICommandMediator commandMediator, [NotNull] IAddTargetDialog selectTarget)
        {
            if (commandMediator == null) {
                throw new ArgumentNullException(nameof(commandMediator));
            }

            if (selectTarget == null) {
                throw new ArgumentNullException(nameof(selectTarget));
            }

            this.commandMediator = commandMediator;
            this.selectTarget = selectTarget;
            OriginalName = "UpdateManager.AddRolloutTarget";
        }

        /// <summary>
        /// Returns the current state of the command.
        /// </summary>
        /// <param name="context">The context of the command.</param>
        /// <param name="parameters">Some optional parameters of the command.</param>
        /// <returns>The current state of the command.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The command is disabled when no rollout is open or when the rollout refuses new
            // targets.
            IRollout rollout = commandMediator.GetRollout();
            if (rollout != null && rollout.CanAddTargets()) {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">The execution context of the command.</param>
        /// <param name="parameters">Some optional parameters of the command.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // Nothing happens when the user cancels the target dialog or it yields no connection
            // information.
            if (selectTarget.TryGetConnectionInfo(out TargetConnectionInfo connectionInfo)) {
                try {
                    // The rollout is fetched again at execution time, not cached from the state
                    // check, because its state may have changed since.
                    commandMediator.GetRollout().AddTarget(connectionInfo);
                } catch (DuplicateRolloutTargetException) {
                    // A target already in the rollout is rejected; the user is told which one by
                    // its display name and the rollout stays unchanged.
                    LandaliaMessageBox.Show(string.Format(CommonResources.SingleTargetNotAddedWarning, connectionInfo.GetDisplayName()), CommonResources.TargetsNotAddedHeader, MessageBoxButton.OK, MessageBoxImage.Error);
                } catch (RolloutImmutableException) {
                    // The rollout became immutable after the command state was last evaluated, so
                    // the add is refused with a state-specific message.
                    LandaliaMessageBox.Show(string.Format(Resources.SingleTargetNotAddedInvalidRolloutState, connectionInfo.GetDisplayName()), CommonResources.TargetsNotAddedHeader, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
