/*
 * Starts a rollout in the rollout manager view, either for all of its targets or only for the
 * selected ones. The first command parameter being true selects the start-all mode. Start-all asks
 * for confirmation, and the prompt is skipped when a stored configuration flag disables it. The
 * dialog's checkbox writes that flag back, but only when its value changes. ReadConfiguration
 * fills the cached section that SaveConfiguration later updates, so it must run first.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Properties;
using BelneVel.Controls.MessageBox;
using BelneVel.UpdateManager.ConfirmationDialogWithCheckbox;
namespace BelneVel.UpdateManager.Commands
{
    public class StartRolloutCommand : Command
    {
        protected readonly ICommandMediator CommandMediator;
        protected readonly ISyritiaConfigurationService ConfigurationService;
        protected readonly IConfirmationDialogWithCheckboxLauncher ConfirmationDialogWithCheckboxLauncher;
        /// <summary>
        /// Loaded by ReadConfiguration on each confirmation and then updated by SaveConfiguration.
        /// </summary>
        private RolloutManagerConfigurationSection configurationSection;

        public StartRolloutCommand(
            [NotNull] ICommandMediator commandMediator,
            [NotNull] IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher,
            [NotNull] ISyritiaConfigurationService configurationService)
        {
            CommandMediator = commandMediator ?? throw new ArgumentNullException(nameof(commandMediator));
            ConfirmationDialogWithCheckboxLauncher = confirmationDialogWithCheckboxLauncher ?? throw new ArgumentNullException(nameof(confirmationDialogWithCheckboxLauncher));
            ConfigurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
            OriginalName = "UpdateManager.StartRollout";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // In the update monitor view the command is always disabled.
            if (CommandMediator.IsUpdateMonitor())
            {
                return CommandStates.Disabled;
            }

            var selectedRollout = CommandMediator.GetRollout();
            if (selectedRollout == null)
            {
                return CommandStates.Disabled;
            }

            // Start-all depends only on whether the rollout as a whole can start.
            if (IsStartAllCommand(parameters))
            {
                if (!selectedRollout.CanStart())
                {
                    return CommandStates.Disabled;
                }

                return CommandStates.Enabled;
            }

            // The selection mode needs at least one selected target, and the rollout must accept
            // starting those targets.
            var targets = CommandMediator.GetSelectedRolloutTargets().Select(t => t.Target).ToList();
            if (!targets.Any() || !selectedRollout.CanStart(targets))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// The parameters {true} give true. {false}, {"true"} (a string, so the bool cast yields
        /// null), an empty array and null all give false.
        /// </summary>
        protected static bool IsStartAllCommand(object[] parameters)
        {
            if (parameters == null || !parameters.Any())
            {
                return false;
            }

            return parameters.First() as bool? == true;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var selectedRollout = CommandMediator.GetRollout();

            if (IsStartAllCommand(parameters))
            {
                // The confirmation reports the count of all targets in the rollout view model. For
                // example, 12 targets are formatted into the message as 12.
                var targets = CommandMediator.GetRolloutViewModel().RolloutTargets;
                if (ConfirmRolloutStart(targets.Count))
                {
                    selectedRollout.Start();
                }
            }
            else
            {
                // Starting the selected targets needs no confirmation. An empty selection does
                // nothing.
                var targets = CommandMediator.GetSelectedRolloutTargets().Select(t => t.Target).ToList();
                if (targets.Any())
                {
                    selectedRollout.Start(targets);
                }
            }
        }

        private bool ConfirmRolloutStart(int numberOfControllers)
        {
            // The configuration is reread each time, so the stored flag rather than an earlier
            // cached value decides whether to prompt.
            ReadConfiguration();

            // When confirmation is disabled, the start proceeds with no dialog and nothing is
            // saved.
            if (configurationSection.IsRolloutStartConfirmationDisabled)
            {
                return true;
            }

            var result = ConfirmationDialogWithCheckboxLauncher.Show(
                Resources.StartRolloutCaption,
                string.Format(Resources.RolloutStartConfirmationMessage, numberOfControllers),
                Resources.RolloutStartConfirmationCheckBoxText,
                out bool isConfirmationDisabled);

            // The checkbox state is saved whatever the user answered, so ticking it and pressing
            // No still suppresses later prompts.
            SaveConfiguration(isConfirmationDisabled);

            // Only a Yes result starts the rollout.
            return result == LandaliaMessageBoxResult.Yes;
        }

        private void ReadConfiguration()
        {
            // A missing section, or one of another type, yields null through the as cast and falls
            // back to a default that keeps confirmation enabled.
            configurationSection = ConfigurationService.ReadConfiguration(RolloutManagerConfigurationSection.SectionName) as RolloutManagerConfigurationSection;

            if (configurationSection != null)
            {
                return;
            }

            configurationSection = new RolloutManagerConfigurationSection
            {
                IsRolloutStartConfirmationDisabled = false
            };
        }

        private void SaveConfiguration(bool isConfirmationDisabled)
        {
            // Writes only when the flag changes. A stored false with the box left unticked causes
            // no write.
            if (configurationSection.IsRolloutStartConfirmationDisabled == isConfirmationDisabled)
            {
                return;
            }

            configurationSection.IsRolloutStartConfirmationDisabled = isConfirmationDisabled;

            ConfigurationService.WriteConfiguration(RolloutManagerConfigurationSection.SectionName, configurationSection);
        }
    }
}
