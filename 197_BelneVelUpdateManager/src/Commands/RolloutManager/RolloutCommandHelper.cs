using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using Syritia.Components;

using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.SessionManagement;

using JetBrains.Annotations;
using BelneVel.Contracts.Properties;
using Resources = BelneVel.UpdateManager.Properties.Resources;
using BelneVel.CoreUtil;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.UpdateManager.RolloutManagement;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Provides helper functions for multiple commands to minimize work duplication.
    /// </summary>
    public static class RolloutCommandHelper
    {
        private const int MaxNameLenght = 140;
        private const int CopySuffixLength = 12;

        /// <summary>
        /// Determines whether this instance can execute the specified command parameter, for commands that should not be possible to run if the selected rollout has validation errors or has unsaved modifications.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>
        ///   <c>true</c> if command can execute; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanExecuteCommandIfNoValidationErrorAndNoUnSavedModifications(object parameter)
        {
            var rolloutManagementViewModel = parameter as IRolloutManagementViewModel;
            if (rolloutManagementViewModel == null)
            {
                return false;
            }

            var clonableRollout = rolloutManagementViewModel.SelectedRollout;
            if (clonableRollout == null)
            {
                return false;
            }

            var selectedRollouts = rolloutManagementViewModel.SelectedRollouts;
            if (selectedRollouts == null || !selectedRollouts.Any())
            {
                return false;
            }

            // Check inside method that multiselect mode is allowed for the Command.
            if (clonableRollout is IRolloutSettingsAggregatorViewModel)
            {
                return CanExecuteInMultiSelectMode(clonableRollout, selectedRollouts);
            }

            return IsRolloutExportable(clonableRollout);
        }

        /// <summary>
        /// Checks if the rollout is in a valid state for running.
        /// </summary>
        /// <param name="rollout">The rollout to check.</param>
        /// <returns>True if the rollout is in a valid state for running, e.g. when it is not running, in running, timed out or paused state.</returns>
        public static bool CheckIfRolloutStateIValidForRunning([NotNull] IRollout rollout)
        {
            if (rollout == null)
            {
                throw new ArgumentNullException("rollout");
            }

            // Running is blocked only if IsRunning is set and the state is Running, TimedOut or
            // Paused; any other combination counts as valid.
            bool rolloutInInvalidStateForRunning = rollout.State == RolloutState.Active
                                                   || rollout.State == RolloutState.TimedOut
                                                   || rollout.State == RolloutState.Paused;

            bool invalidState = rollout.IsRunning && rolloutInInvalidStateForRunning;
            return !invalidState;
        }

        /// <summary>
        /// Creates a cloned rollout from an existing rollout and opens it in our UI.
        /// </summary>
        /// <param name="masterRollout">The master rollout which is described by the clone.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="rolloutSettingsViewModelFactory">The rollout settings view model factory.</param>
        /// <param name="reservedRolloutNames">The reserved rollout names.</param>
        /// <returns>rollout settings view model for new cloned rollout.</returns>
        public static IRolloutSettingsViewModel CreateViewModelForClonedRollout(
            [NotNull] IRollout masterRollout,
            [NotNull] IRolloutManagementViewModel rolloutManagementViewModel,
            [NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory,
            string[] reservedRolloutNames)
        {
            if (masterRollout == null)
            {
                throw new ArgumentNullException("masterRollout");
            }

            if (rolloutManagementViewModel == null)
            {
                throw new ArgumentNullException("rolloutManagementViewModel");
            }

            if (rolloutSettingsViewModelFactory == null)
            {
                throw new ArgumentNullException("rolloutSettingsViewModelFactory");
            }

            string clonedName = DetermineNextClonedRolloutName(masterRollout.Name, reservedRolloutNames);

            // if clone clicked, create a new clone based on current rollout
            RolloutDataExtended clonedRollout = new RolloutDataExtended
            {
                Name = clonedName,
                InstructionFile = masterRollout.InstructionFile,
                Settings = masterRollout.Settings,
                Targets =
                    masterRollout.GetTargets().Select(t => new RolloutTargetData { ConnectionInfo = t.ConnectionInfo })
                        .ToList()
            };

            // Whitespace-only passwords count as no password.
            bool rolloutHasPassword = !string.IsNullOrWhiteSpace(masterRollout.Settings.Password);
            IRolloutSettingsViewModel rolloutSettingsViewModel = rolloutSettingsViewModelFactory.Create(
                clonedRollout,
                rolloutManagementViewModel,
                rolloutHasPassword,
                EditMode.Create);

            string rolloutNameToCheck = clonedRollout.Name;

            // The name ends with the copy suffix and if the max length is exceeded it has been shortened.
            rolloutSettingsViewModel.ValidateRolloutName(rolloutNameToCheck);

            return rolloutSettingsViewModel;
        }


        /// <summary>
        /// Creates a 'Name + copy suffix (index)' name for the cloned rollout based on the name of the master rollout.
        /// </summary>
        /// <param name="masterRolloutName">Name of the master rollout.</param>
        /// <param name="existingRolloutNames">The existing rollout names.</param>
        /// <returns>A unique name for the cloned rollout.</returns>
        [CanBeNull]
        public static string DetermineNextClonedRolloutName([NotNull] string masterRolloutName, [NotNull] string[] existingRolloutNames)
        {
            if (masterRolloutName == null)
            {
                throw new ArgumentNullException("masterRolloutName");
            }

            if (existingRolloutNames == null)
            {
                throw new ArgumentNullException("existingRolloutNames");
            }

            string masterAndSuffix = masterRolloutName + BelneVel.Contracts.Properties.Resources.CopySuffix;
            
            // Name comparison here is exact and case-sensitive.
            if (existingRolloutNames.All(n => n != masterAndSuffix))
            {
                // Names at or above the 140-character limit are cut and given a counted suffix, so
                // they may end up differently from "<master><copy suffix>".
                if (masterAndSuffix.Length >= MaxNameLenght)
                {
                    return ShortenedGeneratedRolloutName(masterAndSuffix, existingRolloutNames);
                }

                return masterAndSuffix;
            }

            // The first free "<master><copy suffix> (i)" with the smallest i wins. Example: if "A
            // copy" and "A copy (1)" exist, "A copy (2)" is returned. Null is returned only if
            // every index up to Int32.MaxValue is taken.
            for (int i = 1; i < Int32.MaxValue; i++)
            {
                string nextName = string.Format("{0} ({1})", masterAndSuffix, i);

                if (existingRolloutNames.All(n => n != nextName))
                {
                    if (nextName.Length >= MaxNameLenght)
                    {
                        return ShortenedGeneratedRolloutName(nextName, existingRolloutNames);
                    }

                    return nextName;
                }
            }

            return null;
        }

        /// <summary>
        /// Provides the next default rollout name based on the current rollouts in the rollout table.
        /// </summary>
        /// <param name="reservedRolloutNames">The reserved rollout names.</param>
        /// <returns></returns>
        public static string DetermineNextDefaultRolloutName([NotNull] IEnumerable<string> reservedRolloutNames)
        {
            int GetRolloutNumberFromRolloutName(string name)
            {
                // The regex below only lets names of the form "Rollout <digits>" through, so the
                // last space-separated part is always digits; int.Parse still throws if those
                // digits overflow an int.
                return int.Parse(name.Split(' ').Last());
            }

            if (reservedRolloutNames == null)
            {
                throw new ArgumentNullException("reservedRolloutNames");
            }

            // The match ignores case, so existing names such as "ROLLOUT 3" also reserve their
            // number.
            string[] defaultRolloutNames = reservedRolloutNames.Where(r => Regex.IsMatch(r, @"^Rollout 0*[1-9]\d*$", RegexOptions.IgnoreCase)).Select(r => r).ToArray();

            if (defaultRolloutNames.Any())
            {
                // Duplicates are removed so that "Rollout 2" and "rollout 2", which both pass the
                // case-insensitive match, count once and do not shift the indexes compared below.
                var sortedRolloutNumbers = defaultRolloutNames
                    .Select(GetRolloutNumberFromRolloutName)
                    .DistinctBy(x => x).OrderBy(x => x).ToList();

                // The range 1..max is compared index by index with the sorted distinct numbers, so
                // the first index where they differ is the lowest free number.
                var currentOrderedRolloutRange = Enumerable.Range(1, sortedRolloutNumbers.Last()).ToArray();

                // Stops after the last number, so the result is always at most max + 1. Example:
                // numbers {1, 2, 4} give the range 1..4, the mismatch at index 2 returns "Rollout
                // 3"; numbers {1, 2, 3} run through without a mismatch and give "Rollout 4".
                for (int i = currentOrderedRolloutRange.Last(), ii = 0; ii < i; ii++)
                {
                    if (currentOrderedRolloutRange[ii] != sortedRolloutNumbers[ii])
                        return string.Format("Rollout {0}", ii + 1);
                }

                return string.Format("Rollout {0}", currentOrderedRolloutRange.Last() + 1);
            }

            return "Rollout 1";
        }

        /// <summary>
        /// Gets the configuration value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The configuration value parsed as an int, or null in case the configuration does not exist or its value could not be parsed as int.</returns>
        public static int? GetConfigurationValue([NotNull] string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Value cannot be null or empty.", "key");
            }

            int value;
            // A missing key gives null from AppSettings, which TryParse rejects, so absent and
            // non-numeric values both return null.
            if (int.TryParse(ConfigurationManager.AppSettings[key], out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Attempts to retrieve the Rollout instances for all selected Rollouts.
        /// </summary>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="messageBoxLauncher">The message box launcher.</param>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="commandMediator">The command mediator.</param>
        /// <param name="theApplication">The application reference.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="confirmationDialogWithCheckboxLauncher">The confirmation dialog with checkbox launcher.</param>
        /// <returns>
        /// The <c>IRollout</c> instances list.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        [CanBeNull]
        public static List<IRollout> GetOpenedRolloutInstancesForAllSelectedRollouts(
                [NotNull] IRolloutManagementViewModel rolloutManagementViewModel,
                [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher,
                [NotNull] IRolloutManager rolloutManager,
                [NotNull] ICommandMediator commandMediator,
                [NotNull] ITheApplication theApplication,
                [NotNull] ISyritiaConfigurationService configurationService,
                [NotNull] IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher)
        {
            CheckParametersNotNull(rolloutManagementViewModel, messageBoxLauncher, rolloutManager, theApplication, configurationService, confirmationDialogWithCheckboxLauncher);

            // Get opened rollouts for all selected rollouts and rollouts that were opened, but not initialized fully.
            var rolloutsOpened = GetAlreadyOpenedRollouts(rolloutManagementViewModel, commandMediator);

            // return opened rollouts if all rollouts were already opened.
            if (rolloutsOpened.Count == rolloutManagementViewModel.SelectedRollouts.Count())
            {
                return rolloutsOpened;
            }

            // Sort in all rollouts without open rollout instance, in saved and unsaved credentials.
            List<IRolloutSettingsViewModel> rolloutsWithSavedCredentialsToOpen;
            List<IRolloutSettingsViewModel> rolloutsWithNoSavedCredentialsToOpen;

            SortRolloutsBySavedCredentials(rolloutManagementViewModel, rolloutsOpened, out rolloutsWithSavedCredentialsToOpen, out rolloutsWithNoSavedCredentialsToOpen);

            // Ask for password for rollouts with saved credentials.
            var dataForRolloutOpening = new List<RestoreTargetViewModel>();

            if (rolloutsWithSavedCredentialsToOpen.Any())
            {
                // Ask for passwords of rollouts with saved credentials.
                var restoreTargetCredentialsViewModel = GetRolloutPasswordFromUser(confirmationDialogWithCheckboxLauncher, rolloutsWithSavedCredentialsToOpen, theApplication, configurationService);

                // If aborted, do not open any rollouts at all.
                if (restoreTargetCredentialsViewModel == null)
                {
                    return rolloutsOpened;
                }

                dataForRolloutOpening.AddRange(restoreTargetCredentialsViewModel.Rollouts);
            }

            // handle rollouts where no credentials are saved
            HandleRolloutsWithNoSavedCredentials(rolloutsWithNoSavedCredentialsToOpen, dataForRolloutOpening);

            // Try to open rollouts using the given credentials.
            var rolloutsWithWrongPassword = new List<string>();
            foreach (var restoreTargetViewModel in dataForRolloutOpening)
            {
                var openedRollout = TryGetRolloutFromUpdateService(rolloutManager, messageBoxLauncher, restoreTargetViewModel, rolloutsWithWrongPassword);

                if (openedRollout != null)
                {
                    rolloutsOpened.Add(openedRollout);

                    // First throws if no selected rollout has the opened rollout's name. The
                    // opened rollout is switched into edit mode with the instance that was just
                    // loaded.
                    rolloutManagementViewModel.SelectedRollouts.First(r => r.Name == openedRollout.Name).ChangeToEditMode(openedRollout);
                }
            }

            // Show message about wrong password(s) if there occurred any.
            ShowWrongPasswordMessages(messageBoxLauncher, rolloutsWithWrongPassword);

            return rolloutsOpened;
        }

        /// <summary>
        /// Gets the rollout password from user, to enhance login experience by convenience password lookup.
        /// </summary>
        /// <param name="confirmationDialogWithCheckboxLauncher">The confirmation dialog with checkbox launcher.</param>
        /// <param name="rolloutRequiredToOpen">The rollout required to open.</param>
        /// <param name="theApplication">The application.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <returns>
        /// The view model containing found credentials, or null.
        /// </returns>
        [CanBeNull]
        public static RestoreTargetCredentialsViewModel GetRolloutPasswordFromUser(
            [NotNull] IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher,
            [NotNull] IEnumerable<IRolloutSettingsViewModel> rolloutRequiredToOpen,
            [NotNull] ITheApplication theApplication,
            [NotNull] ISyritiaConfigurationService configurationService)
        {
            if (confirmationDialogWithCheckboxLauncher == null)
            {
                throw new ArgumentNullException("confirmationDialogWithCheckboxLauncher");
            }

            if (rolloutRequiredToOpen == null)
            {
                throw new ArgumentNullException("rolloutRequiredToOpen");
            }

            if (theApplication == null)
            {
                throw new ArgumentNullException("theApplication");
            }

            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            var restoreTargetCredentialsViewModel =
                new RestoreTargetCredentialsViewModel(rolloutRequiredToOpen.ToList(), confirmationDialogWithCheckboxLauncher, configurationService);

            var restoreTargetCredentialsDialog = new RestoreTargetCredentialsDialog(restoreTargetCredentialsViewModel);

            // if aborted, do not open any rollouts at all.
            if (theApplication.ShowWpfDialog(restoreTargetCredentialsDialog) != true)
            {
                return null;
            }

            return restoreTargetCredentialsViewModel;
        }

        /// <summary>
        /// Determines whether the specified rollout is not running.
        /// </summary>
        /// <param name="rollout">The rollout.</param>
        /// <param name="commandMediator">The command mediator.</param>
        /// <returns>True, if the specified rollout is not running; otherwise, false.</returns>
        public static bool IsRolloutNotRunning(IRolloutSettingsViewModel rollout, ICommandMediator commandMediator)
        {
            // A rollout that has no opened instance counts as not running.
            IRollout rolloutInstance = commandMediator.GetRollout(rollout.Name);
            if (rolloutInstance == null)
            {
                return true;
            }

            return !rolloutInstance.IsRunning;
        }

        /// <summary>
        /// Determines whether the specified rollout is opened.
        /// Assigns the IRollout instance to the parameter if the IRollout was found
        /// </summary>
        /// <param name="commandMediator">The command mediator.</param>
        /// <param name="selectedRollout">The selected rollout.</param>
        /// <param name="rolloutInstance">The rollout instance.</param>
        /// <returns>True, if the specified rollout is opened; otherwise, false.</returns>
        public static bool IsRolloutOpened(ICommandMediator commandMediator, IRolloutSettingsViewModel selectedRollout, out IRollout rolloutInstance)
        {
            rolloutInstance = null;

            // Checks the selected rollout object for opened rollout instance.
            if (selectedRollout.Rollout != null)
            {
                rolloutInstance = selectedRollout.Rollout;
                return true;
            }

            // Tries to find rollout in opened rollouts.
            var rollout = commandMediator.GetRollout(selectedRollout.Name);
            if (rollout != null)
            {
                rolloutInstance = rollout;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the new rollout as selected running a set of necessary commands.
        /// </summary>
        /// <param name="clonedRollout">The cloned rollout.</param>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <exception cref="ArgumentNullException">
        /// clonedRollout
        /// or
        /// rolloutManagementViewModel
        /// </exception>
        public static void SetNewRolloutAsSelected(
            [NotNull] IRolloutSettingsViewModel clonedRollout,
            [NotNull] IRolloutManagementViewModel rolloutManagementViewModel)
        {
            if (clonedRollout == null)
            {
                throw new ArgumentNullException("clonedRollout");
            }

            if (rolloutManagementViewModel == null)
            {
                throw new ArgumentNullException("rolloutManagementViewModel");
            }

            // The rollout is added to the list before it is selected, so the selection refers to
            // an item that is in the list.
            rolloutManagementViewModel.Rollouts.Add(clonedRollout);
            rolloutManagementViewModel.SetSelectedRollout(clonedRollout);
        }

        /// <summary>
        /// Tries the get rollout from update service.
        /// </summary>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="messageBoxLauncher">The message box launcher.</param>
        /// <param name="restoreTargetViewModel">The restore target view model.</param>
        /// <param name="rolloutsWithWrongPassword">The rollouts with wrong password.</param>
        /// <returns>If the password and credentials were correct the opened rollout instance; otherwise null.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// rolloutManager
        /// or
        /// messageBoxLauncher
        /// or
        /// restoreTargetViewModel
        /// </exception>
        [CanBeNull]
        public static IRollout TryGetRolloutFromUpdateService(
            [NotNull] IRolloutManager rolloutManager,
            [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher,
            [NotNull] RestoreTargetViewModel restoreTargetViewModel,
            List<string> rolloutsWithWrongPassword)
        {
            if (rolloutManager == null)
            {
                throw new ArgumentNullException("rolloutManager");
            }

            if (messageBoxLauncher == null)
            {
                throw new ArgumentNullException("messageBoxLauncher");
            }

            if (restoreTargetViewModel == null)
            {
                throw new ArgumentNullException("restoreTargetViewModel");
            }

            var rollout = default(IRollout);

            try
            {
                if (restoreTargetViewModel.RestoreTargetCredentials)
                {
                    rollout = rolloutManager.GetRollout(restoreTargetViewModel.RolloutName
                        , restoreTargetViewModel.Password);
                }
                else
                {
                    rollout = rolloutManager.GetRollout(restoreTargetViewModel.RolloutName);
                }
            }
            catch (UpdateManagerException ex)
            {
                DebugLogger.WriteError(ex);
                messageBoxLauncher.Show(ex.Message,
                    string.Format(Resources.ErrorWhileLoadingRolloutImportMessage, restoreTargetViewModel.RolloutName),
                    LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.Ok);
            }
            catch (InvalidPasswordException)
            {
                rolloutsWithWrongPassword.Add(restoreTargetViewModel.RolloutName);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                messageBoxLauncher.Show(Resources.UnknownErrorWhileLoadingRollout,
                    Resources.ErrorWhileLoadingRolloutImportMessage,
                    LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.Ok);
            }

            // The refresh runs only for rollouts opened without credentials, and only if loading
            // succeeded.
            if (restoreTargetViewModel.RestoreTargetCredentials == false && rollout != null)
            {
                // Workaround for openen rollouts without password. On open the password will get lost when
                // for example deleting an rollout.
                TriggerRolloutFileRefresh(rollout);
            }

            return rollout;
        }

        /// <summary>
        /// Tries the get rollout from update service without password.
        /// </summary>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="messageBoxLauncher">The message box launcher.</param>
        /// <param name="rolloutName">Name of the rollout.</param>
        /// <returns>Returns the opened rollout instance, null otherwise.</returns>
        /// <exception cref="ArgumentNullException">
        /// rolloutManager
        /// or
        /// messageBoxLauncher
        /// </exception>
        [CanBeNull]
        public static IRollout TryGetRolloutFromUpdateServiceWithoutPassword(
            [NotNull] IRolloutManager rolloutManager,
            [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher,
            string rolloutName)
        {
            if (rolloutManager == null)
            {
                throw new ArgumentNullException("rolloutManager");
            }

            if (messageBoxLauncher == null)
            {
                throw new ArgumentNullException("messageBoxLauncher");
            }

            var rollout = default(IRollout);

            try
            {
                rollout = rolloutManager.GetRollout(rolloutName);
            }
            catch (UpdateManagerException ex)
            {
                DebugLogger.WriteError(ex);
                messageBoxLauncher.Show(ex.Message,
                    string.Format(BelneVel.UpdateManager.Properties.Resources.ErrorWhileLoadingRolloutImportMessage, rolloutName),
                    LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.Ok);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                messageBoxLauncher.Show(BelneVel.UpdateManager.Properties.Resources.UnknownErrorWhileLoadingRollout,
                    BelneVel.UpdateManager.Properties.Resources.ErrorWhileLoadingRolloutImportMessage,
                    LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.Ok);
            }

            return rollout;
        }

        /// <summary>
        /// Checks the parameters not null.
        /// </summary>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="messageBoxLauncher">The message box launcher.</param>
        /// <param name="rolloutManager">The rollout manager.</param>
        /// <param name="theApplication">The application reference.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="confirmationDialogWithCheckboxLauncher">The confirmation dialog with checkbox launcher.</param>
        /// <exception cref="ArgumentNullException">
        /// rolloutManagementViewModel
        /// or
        /// messageBoxLauncher
        /// or
        /// rolloutManager
        /// or
        /// theApplication
        /// or
        /// configurationService
        /// or
        /// confirmationDialogWithCheckboxLauncher
        /// </exception>
        private static void CheckParametersNotNull(
            IRolloutManagementViewModel rolloutManagementViewModel,
            ILandaliaMessageBoxLauncher messageBoxLauncher,
            IRolloutManager rolloutManager,
            ITheApplication theApplication,
            ISyritiaConfigurationService configurationService,
            IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher)
        {
            if (rolloutManagementViewModel == null)
            {
                throw new ArgumentNullException("rolloutManagementViewModel");
            }

            if (messageBoxLauncher == null)
            {
                throw new ArgumentNullException("messageBoxLauncher");
            }

            if (rolloutManager == null)
            {
                throw new ArgumentNullException("rolloutManager");
            }

            if (theApplication == null)
            {
                throw new ArgumentNullException("theApplication");
            }

            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            if (confirmationDialogWithCheckboxLauncher == null)
            {
                throw new ArgumentNullException("confirmationDialogWithCheckboxLauncher");
            }
        }

        /// <summary>
        /// Gets the already opened rollouts.
        /// </summary>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="commandMediator">The command mediator.</param>
        /// <returns>List of <c>IRollout</c> instances, which has already been opened.</returns>
        private static List<IRollout> GetAlreadyOpenedRollouts(IRolloutManagementViewModel rolloutManagementViewModel, ICommandMediator commandMediator)
        {
            var rolloutsOpened = new List<IRollout>();

            foreach (var singleRollout in rolloutManagementViewModel.SelectedRollouts)
            {
                IRollout rollout;

                if (IsRolloutOpened(commandMediator, singleRollout, out rollout))
                {
                    rolloutsOpened.Add(rollout);
                }
            }

            return rolloutsOpened;
        }

        /// <summary>
        /// Handles the rollouts with no saved credentials.
        /// </summary>
        /// <param name="rolloutsWithNoSavedCredentialsToOpen">The rollouts with no saved credentials to open.</param>
        /// <param name="dataForRolloutOpening">The data for rollout opening.</param>
        private static void HandleRolloutsWithNoSavedCredentials(List<IRolloutSettingsViewModel> rolloutsWithNoSavedCredentialsToOpen, List<RestoreTargetViewModel> dataForRolloutOpening)
        {
            // An empty list adds nothing; the order of the rollouts is kept.
            if (rolloutsWithNoSavedCredentialsToOpen.Count > 0)
            {
                foreach (var rolloutWithNoSavedCredentialsToOpen in rolloutsWithNoSavedCredentialsToOpen)
                {
                    dataForRolloutOpening.Add(
                            new RestoreTargetViewModel(rolloutWithNoSavedCredentialsToOpen.Name)
                            {
                                RestoreTargetCredentials = false
                            });
                }
            }
        }

        /// <summary>
        /// Trigger an change on the rollout setting that a rollout file will get written.
        /// This is necessary for rollouts without password credentials.
        /// </summary>
        /// <param name="rollout">The rollout to refresh.</param>
        private static void TriggerRolloutFileRefresh(IRollout rollout)
        {
            var rolloutSettings = rollout.Settings;

            // The temporary settings object only needs to differ from the current one; setting it
            // and then restoring the original settings is what causes the rollout file to be
            // written again.
            var tmpRolloutSettings = new RolloutSettings
            {
                MaximumDegreeOfParallelism = rollout.Settings.MaximumDegreeOfParallelism + 1
            };

            // These two assignments must stay in this order, so the rollout ends up holding its
            // original settings object.
            rollout.Settings = tmpRolloutSettings;
            rollout.Settings = rolloutSettings;
        }

        /// <summary>
        /// Generates a shortened name for a rollout.
        /// </summary>
        /// <param name="rolloutName">Name of the rollout.</param>
        /// <param name="existingRolloutNames">The existing rollout names.</param>
        /// <returns>Shortened name for a rollout.</returns>
        private static string ShortenedGeneratedRolloutName(string rolloutName, string[] existingRolloutNames)
        {
            string result;
            // Keeps the first 128 characters so that the suffix and counter appended below fit
            // near the 140-character limit. The caller only calls this for names of at least 140
            // characters, so Substring never runs past the end.
            string shortenedRolloutName = rolloutName.Substring(0, MaxNameLenght - CopySuffixLength);
            int startingIndex = 1;

            do
            {
                // The counter starts at 1 and rises until the name is not among the existing
                // names, so the result is unique within that array even after cutting.
                result = string.Format("{0} {1} ({2})", shortenedRolloutName, BelneVel.Contracts.Properties.Resources.CopySuffix, startingIndex);
                startingIndex++;
            } while (existingRolloutNames.Any(s => s == result));

            return result;
        }

        /// <summary>
        /// Shows the wrong password messages.
        /// </summary>
        /// <param name="messageBoxLauncher">The message box launcher.</param>
        /// <param name="rolloutsWithWrongPassword">The rollouts with wrong password.</param>
        private static void ShowWrongPasswordMessages(ILandaliaMessageBoxLauncher messageBoxLauncher, List<string> rolloutsWithWrongPassword)
        {
            if (rolloutsWithWrongPassword.Any())
            {
                // The header line comes first, followed by one rollout name per line.
                StringBuilder wrongPasswordRolloutMessage = new StringBuilder();
                wrongPasswordRolloutMessage.AppendLine(Resources.UpdateManager_SessionManagement_InvalidPassword);

                foreach (string rolloutName in rolloutsWithWrongPassword)
                {
                    wrongPasswordRolloutMessage.AppendLine(rolloutName);
                }

                messageBoxLauncher.Show(wrongPasswordRolloutMessage.ToString()
                        , SessionManagementResources.UpdateManager_SessionManagement_ErrorWhileLoading
                        , LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.Ok);
            }
        }

        /// <summary>
        /// Sorts the rollouts by saved credentials.
        /// </summary>
        /// <param name="rolloutManagementViewModel">The rollout management view model.</param>
        /// <param name="openedRollouts">The opened rollouts.</param>
        /// <param name="rolloutsWithSavedCredentials">The rollouts with saved credentials.</param>
        /// <param name="rolloutsWithNoSavedCredentials">The rollouts with no saved credentials.</param>
        private static void SortRolloutsBySavedCredentials(
            IRolloutManagementViewModel rolloutManagementViewModel,
            List<IRollout> openedRollouts,
            out List<IRolloutSettingsViewModel> rolloutsWithSavedCredentials,
            out List<IRolloutSettingsViewModel> rolloutsWithNoSavedCredentials)
        {
            rolloutsWithSavedCredentials = new List<IRolloutSettingsViewModel>();
            rolloutsWithNoSavedCredentials = new List<IRolloutSettingsViewModel>();

            foreach (var rollout in rolloutManagementViewModel.SelectedRollouts)
            {
                // Rollouts that already have an open instance are skipped, matched by name, so
                // they are not loaded a second time.
                if (!openedRollouts.Any(r => r.Name == rollout.Name))
                {
                    if (rollout.SavedCredentials)
                    {
                        rolloutsWithSavedCredentials.Add(rollout);
                    }
                    else
                    {
                        rolloutsWithNoSavedCredentials.Add(rollout);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <param name="selectedRollout">The selected rollout.</param>
        /// <param name="selectedRollouts">The selected rollouts.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanExecuteInMultiSelectMode(IRolloutSettingsViewModel selectedRollout, ObservableCollection<IRolloutSettingsViewModel> selectedRollouts)
        {
            // Read-only multi-select only needs every selected rollout to be exportable;
            // multi-select edit also needs the shared settings to be valid and saved. Any other
            // mode is rejected.
            if (selectedRollout.EditMode == EditMode.MultiSelectReadonly)
            {
                return selectedRollouts.All(IsRolloutExportable);
            }

            if (selectedRollout.EditMode == EditMode.MultiSelectEdit)
            {
                return selectedRollouts.All(IsRolloutExportable)
                       && selectedRollout.AreSettingsValid()
                       && !selectedRollout.IsSaveNeeded();
            }

            return false;
        }

        /// <summary>
        /// Determines whether the rollout is exportable.
        /// </summary>
        /// <param name="rolloutSettingsViewmodel">The rollout settings viewmodel.</param>
        /// <returns>
        ///   <c>true</c> if rollout is exportable; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsRolloutExportable(IRolloutSettingsViewModel rolloutSettingsViewmodel)
        {
            // Read-only rollouts need only valid settings. Edit mode also needs an opened instance
            // that is not running, valid settings and no unsaved changes; every other mode is
            // rejected.
            if (rolloutSettingsViewmodel.EditMode == EditMode.ReadOnly)
            {
                return rolloutSettingsViewmodel.AreSettingsValid();
            }

            if (rolloutSettingsViewmodel.EditMode != EditMode.Edit)
            {
                return false;
            }

            var rollout = rolloutSettingsViewmodel.Rollout;

            if (rollout == null)
            {
                return false;
            }

            if (!CheckIfRolloutStateIValidForRunning(rollout))
            {
                return false;
            }

            return rolloutSettingsViewmodel.AreSettingsValid()
                && !rolloutSettingsViewmodel.IsSaveNeeded();
        }
    }
}
