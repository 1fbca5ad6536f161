/*
 * Runs the distribute-packages command of the rollout manager: OnExecute takes the current rollout
 * from the mediator and checks that automatic provisioning either has download credentials or the
 * user accepts going on without them. It then distributes to all targets or to the selected ones.
 * A StartAll parameter, checked by the inherited IsStartAllCommand, picks the path. Only the
 * all-targets path asks for confirmation, and a checkbox in that dialog can switch it off; its
 * state is kept in the rollout manager configuration section. ReadConfiguration must run before
 * SaveConfiguration, because the latter compares against the section the former loaded.
 */
using System;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.ConfirmationDialogWithCheckbox;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// Verteilt Pakete.
    /// </summary>
    public class DistributePackagesCommand : StartRolloutCommand
    {
        #region Fields

        /// <summary>
        /// Used only to ask whether to proceed when automatic provisioning has no download
        /// credentials.
        /// </summary>
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        /// <summary>
        /// Reloaded by ReadConfiguration on each confirmation and then reused by SaveConfiguration;
        /// it is null until the first confirmation.
        /// </summary>
        private RolloutManagerConfigurationSection configurationSection;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="DistributePackagesCommand"/>.
        /// </summary>
        /// <param name="commandMediator">Der Vermittler mit den relevanten Schnittstellen.</param>
        /// <param name="confirmationDialogWithCheckboxLauncher">Öffnet eine Nachrichtenbox mit Checkbox.</param>
        /// <param name="configurationService">Service zur Konfiguration der Anwendung.</param>
        /// <param name="messageBoxLauncher">Öffnet eine Message Box.</param>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="commandMediator"/> Null ist</exception>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="confirmationDialogWithCheckboxLauncher"/> Null ist</exception>
        /// <exception cref="ArgumentException">Wenn <paramref name="configurationService"/> Null ist</exception>
        /// <exception cref="ArgumentNullException">Wenn <paramref name="messageBoxLauncher"/> Null ist</exception>
        public DistributePackagesCommand([NotNull] ICommandMediator commandMediator, [NotNull] IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher, [NotNull] ISyritiaConfigurationService configurationService, [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher) : base(commandMediator, confirmationDialogWithCheckboxLauncher, configurationService)
        {
            this.messageBoxLauncher = messageBoxLauncher ?? throw new ArgumentNullException(nameof(messageBoxLauncher));

            this.OriginalName = "UpdateManager.DistributeRolloutPackage";
        }

        #endregion

        #region Vererbt von Command

        /// <summary>Wird von PerformCommand, falls der Befehl verfügbar, aufgerufen.</summary>
        /// <param name="context">Optionaler Kontext des Befehls.</param>
        /// <param name="parameters">Optionale Befehlsparameter.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            IRollout selectedRollout = this.CommandMediator.GetRollout();

            // This is false only when the user declines to proceed without download credentials,
            // and then nothing is distributed.
            bool distributionRequirementsAreFulfilled = CheckDistributionRequirements(selectedRollout.Settings);
            if (!distributionRequirementsAreFulfilled)
            {
                return;
            }

            StartDistribution(selectedRollout, parameters);
        }

        #endregion

        #region Methods

        private bool CheckDistributionRequirements(RolloutSettings settings)
        {
            // Provisioning methods other than Automatic need no credentials, so the check passes
            // without asking.
            if (settings.PackageProvisioningMethod != PackageProvisionMethod.Automatic)
            {
                return true;
            }

            return this.VerifyDownloadCredentials(settings);
        }

        private bool ConfirmDistributionStart(int numberOfControllers)
        {
            this.ReadConfiguration();

            // When an earlier dialog stored the checkbox as ticked, distribution starts without
            // asking.
            if (this.configurationSection.IsDistributionStartConfirmationDisabled)
            {
                return true;
            }

            bool isConfirmationDisabled;
            LandaliaMessageBoxResult result = this.ConfirmationDialogWithCheckboxLauncher.Show(
                Resources.StartDistribution,
                string.Format(Resources.DistributionStartConfirmationMessage, numberOfControllers),
                Resources.RolloutStartConfirmationCheckBoxText,
                out isConfirmationDisabled);
            // The checkbox state is saved whether the answer is Yes or No, so ticking it and
            // declining still suppresses later dialogs.
            this.SaveConfiguration(isConfirmationDisabled);
            return result == LandaliaMessageBoxResult.Yes;
        }

        private void ReadConfiguration()
        {
            // A missing section, or one of another type, yields null here and is replaced by the
            // default below; that default is not written until the checkbox changes.
            this.configurationSection = this.ConfigurationService.ReadConfiguration(RolloutManagerConfigurationSection.SectionName) as RolloutManagerConfigurationSection;
            if (this.configurationSection != null)
            {
                return;
            }

            this.configurationSection = new RolloutManagerConfigurationSection
            {
                IsDistributionStartConfirmationDisabled = false
            };
        }

        private void SaveConfiguration(bool isConfirmationDisabled)
        {
            // This writes only on a change. For example, stored false with the box ticked gives
            // true, which is written; stored false with the box unticked writes nothing.
            if (this.configurationSection.IsDistributionStartConfirmationDisabled == isConfirmationDisabled)
            {
                return;
            }

            this.configurationSection.IsDistributionStartConfirmationDisabled = isConfirmationDisabled;
            this.ConfigurationService.WriteConfiguration(RolloutManagerConfigurationSection.SectionName, this.configurationSection);
        }

        private void StartDistribution(IRollout rollout, params object[] parameters)
        {
            // A StartAll parameter at any position selects the whole rollout.
            if (IsStartAllCommand(parameters))
            {
                var controllers = this.CommandMediator.GetRolloutViewModel().RolloutTargets;
                // The dialog shows the count of all rollout targets, for example 12 controllers,
                // while Distribute itself is called without a target list.
                if (this.ConfirmDistributionStart(controllers.Count))
                {
                    rollout.Distribute();
                }
            }
            else
            {
                // Selected targets are distributed without a confirmation dialog, and an empty
                // selection does nothing.
                var targets = this.CommandMediator.GetSelectedRolloutTargets().Select(t => t.Target).ToList();
                if (targets.Any())
                {
                    rollout.Distribute(targets);
                }
            }
        }

        private bool VerifyDownloadCredentials(RolloutSettings settings)
        {
            // The dialog appears only when the credentials collection is empty, and only a Yes
            // answer lets distribution go on.
            return settings.DownloadCredentials.Any()
                   || messageBoxLauncher.Show(Resources.VerifyProvisionWithoutDownloadCredentials, Resources.MissingDownloadCredentials, LandaliaMessageBoxMessageType.Question, LandaliaMessageBoxButton.YesNo) == LandaliaMessageBoxResult.Yes;
        }

        #endregion
    }
}
