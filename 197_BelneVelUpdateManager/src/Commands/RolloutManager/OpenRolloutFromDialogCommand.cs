/*
 * Decides whether the rollouts selected in the rollout management dialog can be opened, and on
 * Execute opens each of them in a rollout editor and closes the dialog. CanExecute needs both a
 * focused rollout and a non-empty selection. An aggregator view model as the focused rollout means
 * multi-select mode, where every selected rollout must be openable. Otherwise only the focused
 * rollout is checked. Execute gets opened rollout instances from RolloutCommandHelper and saves
 * pending edits of rollouts in Edit mode. It then switches those rollouts to edit mode and hands
 * every instance to the component's editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Command that opens the selected rollouts of the rollout management dialog in rollout editor windows.
    /// </summary>
    public class OpenRolloutFromDialogCommand : ParameterlessCommandBase, IOpenRolloutFromDialogCommand
    {
        private readonly ICommandMediator commandMediator;
        private readonly UpdateManagerComponent component;
        private readonly ISyritiaConfigurationService configurationService;
        private readonly IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher;
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        private readonly IRolloutManagementViewModel rolloutManagementViewModel;
        private readonly IRolloutManager rolloutManager;
        private readonly ITheApplication theApplication;
        private readonly IRolloutManagementViewManager viewManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenRolloutFromDialogCommand" /> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// rolloutManagementViewModel
        /// or
        /// component
        /// or
        /// viewManager
        /// or
        /// applicationParams
        /// </exception>
        public OpenRolloutFromDialogCommand(
            [NotNull] IRolloutManagementViewModel rolloutManagementViewModel,
            [NotNull] UpdateManagerComponent component,
            [NotNull] IRolloutManagementViewManager viewManager,
            [NotNull] IApplicationParams applicationParams,
            [NotNull] IRolloutManagerParams rolloutManagerParams)
        {
            if (applicationParams == null)
            {
                throw new ArgumentNullException(nameof(applicationParams));
            }
            if (rolloutManagerParams == null)
            {
                throw new ArgumentNullException(nameof(rolloutManagerParams));
            }

            this.rolloutManagementViewModel = rolloutManagementViewModel ??
                                              throw new ArgumentNullException(nameof(rolloutManagementViewModel));
            this.component = component ?? throw new ArgumentNullException(nameof(component));
            rolloutManager = rolloutManagerParams.RolloutManager;
            messageBoxLauncher = applicationParams.MessageBoxLauncher;
            commandMediator = rolloutManagerParams.CommandMediator;
            theApplication = applicationParams.TheApplication;
            this.viewManager = viewManager ?? throw new ArgumentNullException(nameof(viewManager));
            configurationService = applicationParams.ConfigurationService;
            confirmationDialogWithCheckboxLauncher = applicationParams.ConfirmationDialogWithCheckboxLauncher;
        }

        /// <inheritDoc />
        public override bool CanExecute()
        {
            IRolloutSettingsViewModel selectedRollout = rolloutManagementViewModel.SelectedRollout;
            if (selectedRollout == null)
            {
                return false;
            }

            // The selection is copied to an array so that it is enumerated only once for the
            // checks below.
            IRolloutSettingsViewModel[] selectedRollouts = rolloutManagementViewModel.SelectedRollouts?.ToArray();
            if (selectedRollouts == null || !selectedRollouts.Any())
            {
                return false;
            }

            if (selectedRollout is IRolloutSettingsAggregatorViewModel)
            {
                return CanExecuteInMultiSelectMode(selectedRollout, selectedRollouts);
            }
            return CanExecuteInSingleSelectMode(selectedRollout);
        }

        private static bool CanExecuteInSingleSelectMode(IRolloutSettingsViewModel selectedRollout)
        {
            switch (selectedRollout.EditMode)
            {
                case EditMode.ReadOnly:
                    return selectedRollout.AreSettingsValid();
                case EditMode.Edit:
                    // An Edit-mode rollout qualifies when nothing is unsaved, or when its changes
                    // can be saved. For example, IsSaveNeeded true with CanSave false blocks it,
                    // because Execute saves Edit-mode rollouts before opening them.
                    return !selectedRollout.IsSaveNeeded() ||
                           (selectedRollout.IsSaveNeeded() && selectedRollout.CanSave());
            }
            // Every EditMode value other than ReadOnly and Edit returns false.
            return false;
        }

        private bool CanExecuteInMultiSelectMode(IRolloutSettingsViewModel selectedRollout,
            IEnumerable<IRolloutSettingsViewModel> selectedRollouts)
        {
            // MultiSelectReadonly only needs every selected rollout to be openable.
            // MultiSelectEdit also needs the aggregator's own pending changes to be saveable.
            if (selectedRollout.EditMode == EditMode.MultiSelectReadonly)
            {
                return selectedRollouts.All(CanOpenSelectedRollout);
            }
            if (selectedRollout.EditMode == EditMode.MultiSelectEdit)
            {
                bool canAggreditSaveCommandBeExecuted = !selectedRollout.IsSaveNeeded() ||
                                                        (selectedRollout.IsSaveNeeded() && selectedRollout.CanSave());
                return selectedRollouts.All(CanOpenSelectedRollout) && (canAggreditSaveCommandBeExecuted);
            }
            return false;
        }

        private bool CanOpenSelectedRollout(IRolloutSettingsViewModel r)
        {
            // A rollout still being created, or with mode None, is never openable; any other mode
            // also needs valid settings.
            return r.EditMode != EditMode.Create && r.EditMode != EditMode.None && r.AreSettingsValid();
        }

        /// <inheritDoc />
        public override void Execute()
        {
            List<IRollout> openedRolloutInstances =
                RolloutCommandHelper.GetOpenedRolloutInstancesForAllSelectedRollouts(
                    rolloutManagementViewModel,
                    messageBoxLauncher,
                    rolloutManager,
                    commandMediator,
                    theApplication,
                    configurationService,
                    confirmationDialogWithCheckboxLauncher);

            foreach (IRollout openedRollout in openedRolloutInstances)
            {
                // The returned list may hold null entries, which are skipped.
                if (openedRollout != null)
                {
                    // The view model is matched by name. First throws if no selected rollout
                    // carries the opened rollout's name.
                    IRolloutSettingsViewModel selectedRolloutSettingsViewModel =
                        rolloutManagementViewModel.SelectedRollouts.First(r => r.Name == openedRollout.Name);

                    if (selectedRolloutSettingsViewModel.EditMode == EditMode.Edit)
                    {
                        
                        // In multi-select mode the aggregator writes its shared edits into this
                        // rollout's instance; otherwise the rollout's own save command runs.
                        // Either way the changes are stored before ChangeToEditMode receives the
                        // opened instance.
                        var isMultiselect = rolloutManagementViewModel.SelectedRollout as IRolloutSettingsAggregatorViewModel;
                        if (isMultiselect!=null)
                        {
                            isMultiselect.SaveModificationToRolloutInstance(selectedRolloutSettingsViewModel.Rollout);
                        }
                        else 
                            selectedRolloutSettingsViewModel.SaveCommand.Execute(null);
                        
                        selectedRolloutSettingsViewModel.ChangeToEditMode(openedRollout);
                    }

                    // Rollouts in other modes skip the save and go straight to the editor.
                    component.OpenOrActivateRolloutEditor(openedRollout);
                }
            }
            // The dialog closes only if the helper returned at least one entry, even a null one.
            // An empty list leaves it open.
            if (openedRolloutInstances.Any())
            {
                viewManager.View.Close();
            }
        }
    }
}
