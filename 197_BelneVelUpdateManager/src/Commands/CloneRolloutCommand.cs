/*
 * Creates a new rollout either by copying the rollout opened in the editor or by loading a stored
 * rollout named in the command parameters, and lets the user change its name, instruction file and
 * settings in a settings dialog first. OnExecute chooses the path by whether a
 * CloneRolloutParameters object is among the parameters, and only the template path catches errors
 * and shows them in a message box. On both paths the rollout is created only when the dialog
 * returns true, and its editor is then opened or activated through the component. The copy path
 * reuses the source rollout's targets.
 */
using System;
using System.Linq;

using Syritia.Components;
using Syritia.UIFramework.Dialogs;

using JetBrains.Annotations;

using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.SessionManagement;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Commands that creates a new rollout using the settings of the opened rollout as source.
    /// </summary>
    public class CloneRolloutCommand : RolloutCommand
    {
        /// <summary>
        /// Used only to record a successfully cloned rollout in CloneOpenedRollout.
        /// </summary>
        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(CloneRolloutCommand));

        private readonly UpdateManagerComponent component;
        private readonly IUpdateManagerPersistence managerPersistence;

        [NotNull]
        private readonly IMessageBox messageBox;

        private readonly IRolloutManager rolloutManager;

        /// <summary>
        /// Creates a new instance of <see cref="CloneRolloutCommand"/>.
        /// </summary>
        /// <param name="component">The associated UpdateManagerComponent instance.</param>
        /// <param name="managerPersistence">Instance of a class the persists and manages users sessions and connection settings.</param>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="messageBox">A component to show message dialogs.</param>
        public CloneRolloutCommand([NotNull] UpdateManagerComponent component, [NotNull] IUpdateManagerPersistence managerPersistence, [NotNull] IRolloutManager rolloutManager, [NotNull] IMessageBox messageBox)
            : base(component.UiFramework)
        {
            if (component == null) {
                throw new ArgumentNullException(nameof(component));
            }

            if (managerPersistence == null) {
                throw new ArgumentNullException(nameof(managerPersistence));
            }

            if (rolloutManager == null) {
                throw new ArgumentNullException(nameof(rolloutManager));
            }

            this.component = component;
            this.managerPersistence = managerPersistence;
            this.rolloutManager = rolloutManager;
            this.messageBox = messageBox;

            OriginalName = "UpdateManager.CloneRollout";
        }

        /// <summary>
        /// Clones the opened rollout, or creates a new rollout from the template given in the parameters.
        /// </summary>
        /// <param name="context">The rollout command execution context.</param>
        /// <param name="parameters">The rollout command configuration.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // OfType skips nulls and objects of other types, and FirstOrDefault gives null when
            // none match, which selects the opened-rollout path; if several match, the first one
            // wins.
            CloneRolloutParameters rolloutParameters = parameters.OfType<CloneRolloutParameters>().FirstOrDefault();

            if (rolloutParameters == null) {
                // Exceptions from this path are not caught here and reach the caller of OnExecute.
                CloneOpenedRollout();
            } else {
                try {
                    CreateRolloutFromTemplate(rolloutParameters);
                } catch (UpdateManagerException e) {
                    DebugLogger.WriteError(e);
                    messageBox.Show(e.Message, Resources.ErrorWhileLoadingRollout, MessageBoxButton.Ok, MessageBoxImage.Error);
                } catch (InvalidPasswordException) {
                    messageBox.Show(Resources.UpdateManager_SessionManagement_InvalidPassword, SessionManagementResources.UpdateManager_SessionManagement_ErrorWhileLoading, MessageBoxButton.Ok, MessageBoxImage.Error);
                } catch (Exception e) {
                    DebugLogger.WriteError(e);
                    messageBox.Show(Resources.UnknownErrorWhileLoadingRollout, Resources.ErrorWhileLoadingRollout, MessageBoxButton.Ok, MessageBoxImage.Error);
                }
            }
        }

        private void CloneOpenedRollout()
        {
            IRollout currentRollout = GetRollout(UiFramework);

            // The targets are read as connection infos before the dialog opens, and the list is
            // materialised so it can be passed to CreateRollout and counted for the log entry.
            var targets = currentRollout.GetTargets().Select(t => t.ConnectionInfo).ToList();
            // IncludeCredentials starts true only if the source password has a non-whitespace
            // character, so a password of "   " counts as no credentials.
            var viewModel = new RolloutSettingsViewModel(currentRollout.Name, currentRollout.InstructionFile, currentRollout.Settings, EditMode.Clone, managerPersistence, rolloutManager, component.ImportDistributionDialog)
            {
                IncludeCredentials = !string.IsNullOrWhiteSpace(currentRollout.Settings.Password)
            };

            bool? result = TheApplication.ShowWpfDialog(new RolloutSettingsView(viewModel));
            // A dialog result of false or null, such as a cancelled dialog, creates nothing.
            if (result == true) {
                var clonedRolloutName = viewModel.Name;
                // The full name of the selected bundle becomes the new rollout's instruction file.
                var clonedRolloutInstructionFile = viewModel.SelectedBundle.FullName;
                var clonedRolloutSettings = viewModel.ToRolloutSettings();

                IRollout rollout = rolloutManager.CreateRollout(clonedRolloutName, clonedRolloutInstructionFile, targets, clonedRolloutSettings);
                logger.Info("New rollout '{0}' for instruction set '{1}' with {2} target(s) created", clonedRolloutName, clonedRolloutInstructionFile, targets.Count);
                component.OpenOrActivateRolloutEditor(rollout);
            }
        }

        private void CreateRolloutFromTemplate(CloneRolloutParameters rolloutParameters)
        {
            // The using block disposes the template after creation or cancellation, and also when
            // an exception passes on to OnExecute.
            using (IRolloutTemplate template = rolloutManager.CloneRollout(rolloutParameters.Name, rolloutParameters.Password)) {
                // IncludeCredentials depends on the password passed in the parameters, not on the
                // stored settings.
                var viewModel = new RolloutSettingsViewModel(template.Name, template.Settings, EditMode.Create, managerPersistence, rolloutManager, component.ImportDistributionDialog)
                {
                    IncludeCredentials = !string.IsNullOrWhiteSpace(rolloutParameters.Password)
                };

                bool? result = TheApplication.ShowWpfDialog(new RolloutSettingsView(viewModel));

                if (result == true) {
                    // The dialog values overwrite the template's name, instruction file and
                    // settings before Create, so the created rollout uses the edited values.
                    template.Name = viewModel.Name;
                    template.InstructionFile = viewModel.SelectedBundle.FullName;
                    template.Settings = viewModel.ToRolloutSettings();
                    IRollout rollout = template.Create();

                    component.OpenOrActivateRolloutEditor(rollout);
                }
            }
        }
    }
}
