/*
 * Maintains the list of rollout settings view models and the current selection for the rollout
 * management view. CreateRolloutList rebuilds the list from persisted rollout data, using the live
 * instance from the command mediator for rollouts already opened. A selection change in
 * SelectedRollouts goes through UpdateSelectedRollout, which sets SelectedRollout to no rollout,
 * the single selected one, or a generated aggregator for several. Leaving a single rollout with
 * unsaved edits cancels those edits through its CancelCommand. The rollout commands are built in
 * the constructor, except OpenRolloutCommand, which is created on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Commands;
using BelneVel.UpdateManager.Commands.RolloutManager;
using BelneVel.UpdateManager.Persistence;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    public class RolloutManagementViewModel : NotifyPropertyChanged, IRolloutManagementViewModel
    {
        private readonly IApplicationParams applicationParams;
        private readonly ICommandMediator commandMediator;
        private readonly UpdateManagerComponent component;
        private readonly IUpdateManagerPersistence managerPersistence;
        private readonly IRolloutManagerParams rolloutManagerParams;
        private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;

        /// <summary>
        /// Rebuilt by CreateRolloutList; entries are matched by Name throughout this class.
        /// </summary>
        public ObservableCollection<IRolloutSettingsViewModel> Rollouts { get; } = new ObservableCollection<IRolloutSettingsViewModel>();


        public RolloutManagementViewModel(
            [NotNull] UpdateManagerComponent component,
            [NotNull] IUpdateManagerPersistence managerPersistence,
            [NotNull] IExportRolloutCommandFactory exportRolloutCommandFactory,
            [NotNull] IApplicationParams applicationParams,
            [NotNull] IRolloutManagerParams rolloutManagerParams,
            [NotNull] IImportRolloutCommandFactory importRolloutCommandFactory)
        {
            SelectedRollouts = new ObservableCollection<IRolloutSettingsViewModel>();
            if (importRolloutCommandFactory == null) throw new ArgumentNullException(nameof(importRolloutCommandFactory));
            this.applicationParams = applicationParams ?? throw new ArgumentNullException(nameof(applicationParams));
            this.rolloutManagerParams = rolloutManagerParams ?? throw new ArgumentNullException(nameof(rolloutManagerParams));
            // These reads depend on the null checks just above; moving them earlier would turn a
            // missing argument into a NullReferenceException instead of an ArgumentNullException.
            RolloutManager = rolloutManagerParams.RolloutManager;
            messageBoxLauncher = applicationParams.MessageBoxLauncher;
            this.component = component ?? throw new ArgumentNullException(nameof(component));
            commandMediator = rolloutManagerParams.CommandMediator;
            this.managerPersistence =
                managerPersistence ?? throw new ArgumentNullException(nameof(managerPersistence));
            this.rolloutManagerParams = rolloutManagerParams;

            // One factory instance is shared by the clone and create commands and by
            // CreateRolloutList and the aggregator, so all view models are built the same way.
            rolloutSettingsViewModelFactory = new RolloutSettingsViewModelFactory(managerPersistence, RolloutManager,
                component.ImportDistributionDialog, messageBoxLauncher, exportRolloutCommandFactory);

            DeleteRolloutCommand = new DeleteRolloutFromDialogCommand(messageBoxLauncher, rolloutManagerParams);

            CloneRolloutCommand = new CloneRolloutFromDialogCommand(
                rolloutSettingsViewModelFactory,
                applicationParams,
                rolloutManagerParams);

            CreateRolloutCommand = new CreateRolloutFromDialogCommand(rolloutSettingsViewModelFactory, this);
            EditRolloutCommand = new EditRolloutFromDialogCommand(rolloutManagerParams, applicationParams);
            ExportRolloutCommand = exportRolloutCommandFactory.Create();
            ImportRolloutCommand = importRolloutCommandFactory.Create();

        }

        public void DisposeNotOpenedRollouts()
        {
            // Matches by name: a rollout is disposed only if it has a rollout object, no opened
            // rollout shares its name, and its state is not Active.
            var openedRollouts = commandMediator.GetOpenedRollouts().Select(r => r.Name).ToList();
            var rolloutsToDispose = Rollouts.Where(r =>
                r.Rollout != null &&
                !openedRollouts.Contains(r.Rollout.Name)  &&
                r.Rollout?.State != RolloutState.Active).ToArray();

            foreach (var rolloutSettingsViewModel in rolloutsToDispose)
            {
                rolloutSettingsViewModel.Rollout.Dispose();
            }
        }


        public ICommand CloneRolloutCommand { get; set; }
        public ICommand DeleteRolloutCommand { get; }
        public IOpenRolloutFromDialogCommand OpenRolloutCommand
        {
            get
            {
                // Created on first read and cached, so every later caller gets the same command
                // instance.
                if (openRolloutCommand == null)
                {
                    openRolloutCommand = new OpenRolloutFromDialogCommand(this, component,
                        component.RolloutManagementViewManager, applicationParams, rolloutManagerParams);
                }

                return openRolloutCommand;
            }
        }


        public ICommand EditRolloutCommand { get; set; }
        public IRolloutManager RolloutManager { get; }
        private IRolloutSettingsViewModel selectedRollout;

        /// <summary>
        /// Do not set SelectedRollout for selecting in the ui => use function SetSelectedRollout.
        /// </summary>
        public IRolloutSettingsViewModel SelectedRollout
        {
            get => selectedRollout;
            set
            {
                if (selectedRollout == value)
                {
                    return;
                }

                // Aggregator view models are never cancelled; a single rollout is cancelled only
                // when DiscardNeeded holds, and that happens before the field points to the new
                // value.
                if (!(selectedRollout is IRolloutSettingsAggregatorViewModel)
                    && selectedRollout != null && DiscardNeeded(selectedRollout))
                {
                    selectedRollout.CancelCommand.Execute(null);
                }

                selectedRollout = value;

                FirePropertyChanged(nameof(SelectedRollout));
            }
        }

        private IOpenRolloutFromDialogCommand openRolloutCommand;

        public void UpdateSelectedRollout()
        {
            // Zero selected gives null, one gives that rollout, and more than one gives a new
            // aggregator each time this runs.
            var count = SelectedRollouts.Count();

            if (Rollouts == null || !Rollouts.Any() || count < 1)
            {
                //List is empty or nothing is selected, nothing is selected in ui
                SelectedRollout = null;
                return;
            }

            //One Rollout is selected
            if (count == 1)
            {
                SelectedRollout = SelectedRollouts.First();
            }

            //More than one rollout is selected, show aggregator UI
            if (count > 1)
            {
                // Unsaved edits in the previous single rollout are discarded before the aggregator
                // replaces it.
                if (!(selectedRollout is IRolloutSettingsAggregatorViewModel)
                    && selectedRollout != null && DiscardNeeded(selectedRollout))
                {
                    selectedRollout.CancelCommand.Execute(null);
                }

                SetAggregatorViewModelAsSelectedRollout();
            }
        }


        private void SetAggregatorViewModelAsSelectedRollout()
        {
            var firstSelectedRollout = SelectedRollouts.First();

            // Null means the bundles differ, and an empty string means all share no bundle. For
            // example, "A" and "A" give "A", "A" and "B" give null, and two without a bundle give
            // "".
            var commonBundle = SelectedRollouts.Any(r => r.SelectedBundle?.FullName != firstSelectedRollout.SelectedBundle?.FullName)
                ? null
                : firstSelectedRollout.SelectedBundle?.FullName ?? string.Empty;

            // The parallelism and the provisioning method follow the same rule: they keep the
            // shared value, or null when any selected rollout differs from the first.
            var commonMaxParalellsims = SelectedRollouts.Any(r =>
                    r.MaximumDegreeOfParallelism != firstSelectedRollout.MaximumDegreeOfParallelism)
                ? default(int?)
                : firstSelectedRollout.MaximumDegreeOfParallelism;

            var commonSelectedProvisioningMethod = SelectedRollouts.Any(r =>
                r.SelectedProvisioningMethod != firstSelectedRollout.SelectedProvisioningMethod)
                ? default(PackageProvisionMethod?)
                : firstSelectedRollout.SelectedProvisioningMethod;

            var commonSettings = new CommonRolloutSettingValues(commonSelectedProvisioningMethod, commonBundle, commonMaxParalellsims);

            // A placeholder with an empty name and fresh settings; only its instruction file
            // carries the common bundle, or null when the bundles differ.
            var rollout = new RolloutDataExtended()
            {
                Name = string.Empty,
                InstructionFile = commonBundle,
                Settings = new RolloutSettings()
            };

            EditMode editMode;
            // The aggregator is editable only if every selected rollout is opened; a single closed
            // one makes the whole multi-selection read-only.
            if (SelectedRollouts.All(r => RolloutCommandHelper.IsRolloutOpened(commandMediator, r, out _)))
            {
                editMode = EditMode.MultiSelectEdit;
            }
            else
            {
                editMode = EditMode.MultiSelectReadonly;
            }

            SelectedRollout = rolloutSettingsViewModelFactory.CreateAggregatorViewModel(rollout, this, commonSettings, editMode);
        }

        private bool DiscardNeeded(IRolloutSettingsViewModel selectedRollout)
        {
            // True only when there is a rollout object whose state is not Active.
            var isRolloutOpenedInUpdateManagerAndIsActive = selectedRollout.Rollout != null && selectedRollout.Rollout.State != RolloutState.Active;
            // Discarding applies only to a rollout in Edit mode that is not Active and reports
            // unsaved changes.
            return selectedRollout.EditMode == EditMode.Edit && isRolloutOpenedInUpdateManagerAndIsActive && selectedRollout.IsSaveNeeded();
        }

        public ObservableCollection<IRolloutSettingsViewModel> SelectedRollouts { get; set; }


        /// <summary>
        /// Switches the matching list entry to edit mode with the given rollout and makes it the
        /// only selection; a null rollout or a name not in Rollouts leaves everything unchanged.
        /// </summary>
        public void SetSelectedRollout(IRollout rolloutToSelect)
        {
            // when user clicks on expander arrow, this method is called, but no rollout is selected,
            // which causes a NullpointerException in OpenRolloutCommand
            if (rolloutToSelect == null)
            {
                return;
            }

            var newSelectedRollout =
                Rollouts.FirstOrDefault(r => r.Name == rolloutToSelect.Name);

            if (newSelectedRollout == null)
            {
                return;
            }

            newSelectedRollout.ChangeToEditMode(rolloutToSelect);
            SelectedRollouts.Clear();
            SelectedRollouts.Add(newSelectedRollout);
            UpdateSelectedRollout();
        }


        /// <summary>
        /// Unlike the IRollout overload, this does not change the edit mode; it only replaces the
        /// selection with the list entry of the same name.
        /// </summary>
        public void SetSelectedRollout(IRolloutSettingsViewModel rolloutToSelect)
        {
            if (rolloutToSelect != null)
            {
                var newSelectedRollout =
                    Rollouts.FirstOrDefault(r => r.Name == rolloutToSelect.Name);
                SelectedRollouts.Clear();
                SelectedRollouts.Add(newSelectedRollout);
                UpdateSelectedRollout();
            }
        }


        public ICommand CreateRolloutCommand { get; }


        public void CreateRolloutList()
        {
            // The list is cleared first, so a rebuild with no persisted rollouts leaves Rollouts
            // empty and does not touch the selection.
            Rollouts.Clear();
            var newRolloutList = new List<IRolloutSettingsViewModel>();

            foreach (var rolloutNameKeyValuePair in managerPersistence.GetRolloutDatas())
            {
                IRolloutSettingsViewModel newViewModel;

                // handle opened rollout
                var opendRollout = commandMediator.GetRollout(rolloutNameKeyValuePair.Key.Name);

                // An opened rollout takes its data from the live instance rather than from
                // persistence, keeping that instance in OpenedRolloutInstance, and starts in edit
                // mode.
                if (opendRollout != null) // rollout opened
                {
                    var rolloutData = new RolloutDataExtended()
                    {
                        Id = opendRollout.Id,
                        InstructionFile = opendRollout.InstructionFile,
                        Name = opendRollout.Name,
                        Settings = opendRollout.Settings,
                        State = opendRollout.State,
                        OpenedRolloutInstance = opendRollout
                    };

                    // A password counts as set when Settings.Password is not null, even if it is
                    // empty.
                    var isPasswordSet = opendRollout.Settings.Password != null;
                    newViewModel = rolloutSettingsViewModelFactory.Create(rolloutData, this, isPasswordSet);
                    newViewModel.ChangeToEditMode(opendRollout);
                }
                else // rollout closed
                {
                    // A closed rollout uses the persisted data and starts read-only; the pair's
                    // boolean is passed where the opened branch passes isPasswordSet.
                    var rolloutData = rolloutNameKeyValuePair.Key;
                    //sets rollout to readonly
                    newViewModel = rolloutSettingsViewModelFactory.Create(rolloutData, this,
                        rolloutNameKeyValuePair.Value, EditMode.ReadOnly);

                    //Try to open rollout with datastore access even without password.
                    if (!rolloutNameKeyValuePair.Value)
                    {
                        var rollout = RolloutCommandHelper.TryGetRolloutFromUpdateServiceWithoutPassword(RolloutManager,
                            messageBoxLauncher, newViewModel.Name);

                        newViewModel.ChangeToEditMode(rollout);
                    }
                }

                newRolloutList.Add(newViewModel);
            }

            if (newRolloutList.Any())
            {
                //Order Rollouts by name.
                var orderByNatural = newRolloutList
                    .OrderByNatural(r => r.Name);


                foreach (var rolloutViewModel in orderByNatural.ToList())
                {
                    Rollouts.Add(rolloutViewModel);
                }

                SelectedRollouts.Clear();
                SelectedRollouts.Add(Rollouts.First());
                UpdateSelectedRollout();
            }
        }


        public ICommand ExportRolloutCommand { get; }

        public ICommand ImportRolloutCommand { get; }
    }
}
