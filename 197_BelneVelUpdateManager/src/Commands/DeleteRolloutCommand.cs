namespace BelneVel.UpdateManager.Commands
{
    using System;
    using Syritia.Components;
    using BelneVel.Controls.MessageBox;
    using BelneVel.Update.ClientUtils.RolloutManagement;
    using BelneVel.UpdateManager.Properties;

    /// <summary>
    /// Command um Rollouts zu löschen.
    /// </summary>
    public class DeleteRolloutCommand : Command
    {
        private readonly ICommandMediator mediator;
        private readonly ILandaliaMessageBoxLauncher messageBox;
        private readonly IRolloutManager rolloutManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteRolloutCommand"/> class.
        /// </summary>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="mediator">The mediator between all view models and the main window.</param>
        /// <param name="messageBox">A instance of an message box service.</param>
        /// <exception cref="ArgumentNullException"><paramref name="mediator"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="messageBox"/> ist <see langword="null"/></exception>
        public DeleteRolloutCommand(IRolloutManager rolloutManager, ICommandMediator mediator, ILandaliaMessageBoxLauncher messageBox)
        {
            if (mediator == null)
            {
                throw new ArgumentNullException(nameof(mediator));
            }

            if (messageBox == null)
            {
                throw new ArgumentNullException(nameof(messageBox));
            }

            if (rolloutManager == null)
            {
                throw new ArgumentNullException(nameof(rolloutManager));
            }

            this.mediator = mediator;
            this.messageBox = messageBox;
            this.rolloutManager = rolloutManager;

            // Identifier under which this command is known to the command framework.
            OriginalName = "UpdateManager.DeleteRollout";
        }

        #region Overrides of Command

        /// <summary>Überprüft, ob der Befehl ausführbar ist.</summary>
        /// <param name="context">Der Command-Kontext.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        /// <returns>Der Status des Befehls.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Available only while a rollout editor is active. No other condition is checked.
            if (mediator.IsRolloutManager())
            {
                return CommandStates.Visible | CommandStates.Enabled;
            }

            return CommandStates.Hidden | CommandStates.Disabled;
        }

        /// <summary>Wird von PerformCommand, falls der Befehl verfügbar, aufgerufen.</summary>
        /// <param name="context">Optionaler Kontext des Befehls.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            IRollout rollout = mediator.GetRollout();
            // With no rollout loaded there is nothing to delete, so no prompt is shown.
            if (rollout == null)
            {
                return;
            }

            // The rollout name fills the first placeholder of the confirmation text.
            string message = string.Format(Resources.DeleteRolloutConfirmation, rollout.Name);
            LandaliaMessageBoxResult result = messageBox.Show(message, Resources.DeleteRolloutConfirmationCaption, LandaliaMessageBoxMessageType.Question, LandaliaMessageBoxButton.YesNo);
            // Only an explicit Yes deletes. No, or closing the box, leaves the rollout untouched.
            if (result == LandaliaMessageBoxResult.Yes)
            {
                rolloutManager.DeleteRollout(rollout);
            }
        }

        #endregion
    }
}
