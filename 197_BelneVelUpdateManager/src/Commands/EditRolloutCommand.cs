using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.RolloutManagement.View;
using System;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Command um Rollouts zu editieren.
    /// </summary>
    public sealed class EditRolloutCommand : RolloutCommand
    {
        #region Fields

        [NotNull]
        private readonly UpdateManagerComponent component;
        private readonly IUpdateManagerPersistence managerPersistence;
        private readonly IRolloutManager rolloutManager;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EditRolloutCommand"/> class.
        /// </summary>
        /// <param name="component">The hosting component.</param>
        /// <param name="managerPersistence">Verwaltet die benutzerspezifischen Einstellungen.</param>
        /// <param name="rolloutManager">Verwaltet der Ralloutobjekt.</param>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="managerPersistence"/> ist <see langword="null"/></exception>
        /// <exception cref="ArgumentNullException"><paramref name="rolloutManager"/> ist <see langword="null"/></exception>
        public EditRolloutCommand([NotNull] UpdateManagerComponent component, [NotNull] IUpdateManagerPersistence managerPersistence, [NotNull] IRolloutManager rolloutManager) : base(component.UiFramework)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            if (managerPersistence == null)
            {
                throw new ArgumentNullException(nameof(managerPersistence));
            }

            if (rolloutManager == null)
            {
                throw new ArgumentNullException(nameof(rolloutManager));
            }

            this.component = component;
            this.managerPersistence = managerPersistence;
            this.rolloutManager = rolloutManager;

            OriginalName = "UpdateManager.EditRollout";
        }

        #region Overrides

        /// <summary>Überprüft, ob der Befehl ausführbar ist.</summary>
        /// <param name="context">Der Command-Kontext.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        /// <returns>Der Status des Befehls.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Offered only when the active editor holds a rollout. Execution relies on this,
            // because OnExecute does not check for null.
            if (GetRollout(this.UiFramework) != null)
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
            // Not null-checked here. It depends on GetCommandState having confirmed a rollout
            // before execution.
            IRollout rollout = GetRollout(this.UiFramework);
            // The credentials option starts checked when a non-blank password is stored. A
            // password made only of whitespace counts as none.
            RolloutSettingsViewModel viewModel = new RolloutSettingsViewModel(rollout.Name, rollout.InstructionFile, rollout.Settings, EditMode.Edit, managerPersistence, rolloutManager, this.component.ImportDistributionDialog) { IncludeCredentials = !string.IsNullOrWhiteSpace(rollout.Settings.Password) };

            // A null dialog result counts as a cancel, so the settings change only when the dialog
            // returns true.
            if (TheApplication.ShowWpfDialog(new RolloutSettingsView(viewModel)).GetValueOrDefault(false))
            {
                // The whole settings object is replaced by the one the dialog built, not merged
                // field by field.
                rollout.Settings = viewModel.ToRolloutSettings();
            }
        }
        #endregion
    }
}
