namespace BelneVel.UpdateManager.Commands
{
    using System;
    using System.Globalization;
    using Syritia.Components;
    using JetBrains.Annotations;
    using BelneVel.Update.ClientUtils.RolloutManagement;
    using BelneVel.UpdateManager.ConfirmationDialogWithCheckbox;

    /// <summary>
    /// The start rollout command.
    /// </summary>
    public class StartRolloutCommand : Syritia.Components.Command
    {
        #region Constants

        /// <summary>
        /// Der Parameter, der angibt, dass das gesamte Rollout gestartet wird.
        /// </summary>
        protected const string StartAllCommandKey = "StartAll";
        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StartRolloutCommand"/> class.
        /// </summary>
        /// <param name="commandMediator">
        /// Der Vermittler mit den relevanten Schnittstellen.
        /// </param>
        /// <param name="confirmationDialogWithCheckboxLauncher">
        /// Öffnet eine Nachrichtenbox mit Checkbox.
        /// </param>
        /// <param name="configurationService">
        /// Service zur Konfiguration der Anwendung.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Wenn <paramref name="commandMediator"/> Null ist
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Wenn <paramref name="confirmationDialogWithCheckboxLauncher"/> Null ist
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Wenn <paramref name="configurationService"/> Null ist
        /// </exception>
        public StartRolloutCommand(
            [NotNull] ICommandMediator commandMediator,
            [NotNull] IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher,
            [NotNull] ISyritiaConfigurationService configurationService)
        {
            if (commandMediator == null)
            {
                throw new ArgumentNullException(nameof(commandMediator));
            }

            if (confirmationDialogWithCheckboxLauncher == null)
            {
                throw new ArgumentNullException(nameof(confirmationDialogWithCheckboxLauncher));
            }

            if (configurationService == null)
            {
                throw new ArgumentException(nameof(configurationService));
            }

            this.CommandMediator = commandMediator;
            this.ConfirmationDialogWithCheckboxLauncher = confirmationDialogWithCheckboxLauncher;
            this.ConfigurationService = configurationService;
            // Derived commands overwrite this name in their own constructors.
            this.OriginalName = "UpdateManager.StartDistributingRolloutPackage";
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets der Vermittler mit den relevanten Schnittstellen.
        /// </summary>
        protected ICommandMediator CommandMediator { get; }

        /// <summary>
        /// Service zur Konfiguration der Anwendung.
        /// </summary>
        protected ISyritiaConfigurationService ConfigurationService { get; }

        /// <summary>
        /// Gets the confirmation dialog with checkbox launcher.
        /// </summary>
        /// <value>
        /// Starter für ein Dialog mit Checkbox.
        /// </value>
        protected IConfirmationDialogWithCheckboxLauncher ConfirmationDialogWithCheckboxLauncher { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Überprüft, ob der Befehl - StarteAlles - ausgeführt wurde.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// <see langword="true"/> wenn die Paramater die Funktion StartAll enthalten, ansonsten <see langword="false"/>.
        /// </returns>
        protected static bool IsStartAllCommand(object[] parameters)
        {
            // Null parameters never count as StartAll.
            if (parameters == null)
            {
                return false;
            }

            // The loop examines every element, so the key is found at any position.
            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                // Null entries are skipped, so they can sit anywhere in the list.
                if (parameter == null)
                {
                    continue;
                }

                // Each value is turned into text with the invariant culture and compared
                // ordinally, so only the exact, case-sensitive "StartAll" matches.
                if (string.Compare(
                    Convert.ToString(parameter, CultureInfo.InvariantCulture),
                    StartAllCommandKey,
                    StringComparison.Ordinal) == 0)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
