using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.SessionManagement;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Command um Rollouts zu öffnen.
    /// </summary>
    public class OpenRolloutCommand : Command
    {
        private readonly CloneRolloutCommand cloneRolloutCommand;

        [NotNull]
        private readonly UpdateManagerComponent component;

        private readonly CreateRolloutCommand createRolloutCommand;
        private readonly IMessageBox messageBox;
        private readonly IRolloutManager rolloutManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenRolloutCommand"/> class.
        /// </summary>
        /// <param name="component">Die Hauptkomponente des RolloutManagers.</param>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="messageBox">The message box dialog.</param>
        /// <param name="createRolloutCommand">Erstellt ein neues leeres Rollout.</param>
        /// <param name="cloneRolloutCommand">Erstellt ein neues Rollout aus einem existierendem Rollout.</param>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="rolloutManager"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="messageBox"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="createRolloutCommand"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="cloneRolloutCommand"/> ist <see langword="null"/></exception>
        public OpenRolloutCommand([NotNull] UpdateManagerComponent component, [NotNull] IRolloutManager rolloutManager, [NotNull] IMessageBox messageBox, [NotNull] CreateRolloutCommand createRolloutCommand, [NotNull] CloneRolloutCommand cloneRolloutCommand)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
            this.rolloutManager = rolloutManager ?? throw new ArgumentNullException(nameof(rolloutManager));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            this.createRolloutCommand = createRolloutCommand ?? throw new ArgumentNullException(nameof(createRolloutCommand));
            this.cloneRolloutCommand = cloneRolloutCommand ?? throw new ArgumentNullException(nameof(cloneRolloutCommand));

            OriginalName = "UpdateManager.OpenRollout";
        }

        #region Vererbt von Command

        /// <summary>Überprüft, ob der Befehl ausführbar ist.</summary>
        /// <param name="context">Der Command-Kontext.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        /// <returns>Der Status des Befehls.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Only the system name of the active workspace matters. A missing workspace management
            // or workspace gives null.
            string workspace = component.WorkspaceManagement?.ActiveWorkspace?.SystemName;
            if (!string.IsNullOrWhiteSpace(workspace))
            {
                // Exact, case-sensitive ordinal comparison. Any other named workspace hides the
                // command.
                if (string.Equals(workspace, "WorkspaceAdministration"))
                {
                    return CommandStates.Visible | CommandStates.Enabled;
                }

                return CommandStates.Hidden | CommandStates.Disabled;
            }
            
            // With no active workspace the command is always available.
            return CommandStates.Visible | CommandStates.Enabled;
        }

        /// <summary>Wird von PerformCommand, falls der Befehl verfügbar, aufgerufen.</summary>
        /// <param name="context">Optionaler Kontext des Befehls.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        protected override void OnExecute(object context, object[] parameters)
        {
            ChooseRolloutViewModel viewModel = new ChooseRolloutViewModel(rolloutManager);
            var result = TheApplication.ShowWpfDialog(new ChooseRolloutView(viewModel));
            // A null result counts as a cancel, the same as false.
            if (!result.GetValueOrDefault(false))
            {
                return;
            }

            // Only Create and Open are handled. Any other action throws.
            switch (viewModel.SelectedRollout.Action)

            {
                case RolloutManagement.ViewModels.Action.Create:
                    this.CreateRollout(context, parameters, viewModel);
                    break;
                case RolloutManagement.ViewModels.Action.Open:
                    this.OpenRollout(viewModel.SelectedRollout.Title, viewModel.Password, viewModel.RestoreCredentials);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CreateRollout(object context, object[] parameters, ChooseRolloutViewModel viewModel)
        {
            // Clones only when a template is chosen and marked for cloning. Otherwise an empty
            // rollout is created.
            if (viewModel.SelectedTemplate != null && viewModel.SelectedTemplate.Action == RolloutManagement.ViewModels.Action.Clone)
            {
                // The incoming parameters are copied, and the clone parameters are appended as the
                // last element, so the caller's array is left unchanged.
                var executeParameters = new List<object>(parameters);
                executeParameters.Add(new CloneRolloutParameters(viewModel.SelectedTemplate.Title, viewModel.Password));
                this.cloneRolloutCommand.Execute(context, executeParameters.ToArray());
            }
            else
            {
                this.createRolloutCommand.Execute(context, parameters);
            }
        }

        /// <summary>
        /// Tries to open a existing rollout.
        /// </summary>
        /// <param name="name">Name of the rollout.</param>
        /// <param name="password">Passwort to restore the credentials.</param>
        /// <param name="restoreCredentials">Indicates if the rollout's credentials will be restored. If <code>true</code> no login popup is needed.</param>
        private void OpenRollout(string name, string password, bool restoreCredentials)
        {
            try
            {
                // With credential restore, the dialog's password is passed so the stored
                // credentials can be unlocked.
                IRollout rollout = restoreCredentials ? this.rolloutManager.GetRollout(name, password) : this.rolloutManager.GetRollout(name);
                // Opens a new editor for the rollout or brings an existing one to the front.
                this.component.OpenOrActivateRolloutEditor(rollout);
            }
            catch (UpdateManagerException exception)
            {
                DebugLogger.WriteError(exception);
                string message = exception.Message;
                // The exception's own message is shown, so its text reaches the user as it is.
                this.messageBox.Show(message, Resources.ErrorWhileLoadingRollout, MessageBoxButton.Ok, MessageBoxImage.Error);
            }
            catch (InvalidPasswordException)
            {
                // A wrong password is reported with a fixed text and is not logged.
                string message = Resources.UpdateManager_SessionManagement_InvalidPassword;
                this.messageBox.Show(message, SessionManagementResources.UpdateManager_SessionManagement_ErrorWhileLoading, MessageBoxButton.Ok, MessageBoxImage.Error);
            }
            catch (Exception exception)
            {
                // Catch-all last: anything else is logged and shown with a generic text, so the
                // user never sees a raw exception.
                DebugLogger.WriteError(exception);
                string message = Resources.UnknownErrorWhileLoadingRollout;
                this.messageBox.Show(message, Resources.ErrorWhileLoadingRollout, MessageBoxButton.Ok, MessageBoxImage.Error);
            }
        }

        #endregion
    }
}
