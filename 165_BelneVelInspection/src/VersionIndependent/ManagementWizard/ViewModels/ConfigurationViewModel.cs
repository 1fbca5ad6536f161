/*
 * Backs the page on which one inspection plan's steps are configured. It exposes the plan, the
 * selected inspection function and the selected step as notifying properties, and holds the
 * commands that act on them. All those commands are passed in ready-made, so this class only
 * stores them and contains no command logic. It also builds two display filters, one for
 * descriptions and one for versions, that the page can bind to. IsEnabled is derived from the
 * current plan, so the InspectionPlan setter is the one place that must keep it fresh.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages;
using BelneVel.Inspection.VersionIndependent.WizardCommon.ViewModels;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels
{
    /// <summary>
    /// The ViewType attribute pairs this view model with ConfigurationPage.
    /// </summary>
    [ViewType(typeof(ConfigurationPage))]
    public class ConfigurationViewModel : PageViewModelBase, IConfigurationViewModel
    {
        #region Fields

        /// <summary>
        /// Starts true, so cancelling is allowed until something sets CanDoCancel to false.
        /// </summary>
        private bool canDoCancel = true;

        private bool hasSuccessfullySaved;

        /// <summary>
        /// The backing fields below are changed only through their property setters, so each change
        /// raises its notification.
        /// </summary>
        private InspectionPlanAdapter inspectionPlan;

        private InspectionFunctionAdapter selectedInspectionFunction;

        private InspectionStepAdapter selectedInspectionStep;

        #endregion

        /// <summary>
        ///     Initializes a new instance of the ConfigurationViewModel class.
        /// </summary>
        public ConfigurationViewModel(
            [NotNull] IWizardViewModel wizardViewModel,
            [NotNull] ICommand saveInspectionPlanCommand,
            [NotNull] ICommand addInspectionFunctionCommand,
            [NotNull] ICommand removeInspectionStepCommand,
            [NotNull] ICommand removeAllInspectionStepsCommand,
            [NotNull] ICommand moveInspectionStepCommand,
            [NotNull] ICommand duplicateInspectionStepCommand,
            [NotNull] ICommand navigateBackCommand,
            [NotNull] ICommand closeCommand)
            : base(wizardViewModel.Wizard)
        {
            // Every argument is required; a null one is reported by its own parameter name through
            // ArgumentNullException.
            if (wizardViewModel == null)
            {
                throw new ArgumentNullException(nameof(wizardViewModel));
            }

            if (saveInspectionPlanCommand == null)
            {
                throw new ArgumentNullException(nameof(saveInspectionPlanCommand));
            }

            if (addInspectionFunctionCommand == null)
            {
                throw new ArgumentNullException(nameof(addInspectionFunctionCommand));
            }

            if (removeInspectionStepCommand == null)
            {
                throw new ArgumentNullException(nameof(removeInspectionStepCommand));
            }

            if (removeAllInspectionStepsCommand == null)
            {
                throw new ArgumentNullException(nameof(removeAllInspectionStepsCommand));
            }

            if (moveInspectionStepCommand == null)
            {
                throw new ArgumentNullException(nameof(moveInspectionStepCommand));
            }

            if (duplicateInspectionStepCommand == null)
            {
                throw new ArgumentNullException(nameof(duplicateInspectionStepCommand));
            }

            if (navigateBackCommand == null)
            {
                throw new ArgumentNullException(nameof(navigateBackCommand));
            }

            if (closeCommand == null)
            {
                throw new ArgumentNullException(nameof(closeCommand));
            }

            // The commands are stored as given; what they do, and when they can execute, is
            // decided by whoever built them.
            WizardViewModel = wizardViewModel;
            SaveInspectionPlanCommand = saveInspectionPlanCommand;
            AddInspectionFunctionCommand = addInspectionFunctionCommand;
            RemoveInspectionStepCommand = removeInspectionStepCommand;
            RemoveAllInspectionStepsCommand = removeAllInspectionStepsCommand;
            MoveInspectionStepCommand = moveInspectionStepCommand;
            DuplicateInspectionStepCommand = duplicateInspectionStepCommand;

            // The collection is created before the filters so they can be added to it right after
            // being built.
            DisplayFilterAdapters = new ObservableCollection<IDisplayFilter>();

            // Both filters are also exposed on their own properties, so code can read one filter
            // directly instead of searching DisplayFilterAdapters for it; the same objects sit in
            // both places, so a change made through either is seen in the other.
            DescriptionDisplayFilter = new DisplayFilterAdapter
            {
                DisplayName = Resources.DescriptionDisplayFilterDisplayName,
                IsChecked = true
            };

            VersionDisplayFilter = new DisplayFilterAdapter
            {
                DisplayName = Resources.VersionDisplayFilterDisplayName,
                IsChecked = false
            };

            // The order of the Add calls sets the order in the collection: description first, then
            // version.
            DisplayFilterAdapters.Add(DescriptionDisplayFilter);
            DisplayFilterAdapters.Add(VersionDisplayFilter);

            NavigateBackCommand = navigateBackCommand;
            CloseCommand = closeCommand;
        }

        #region Properties

        /// <inheritdoc/>
        public IWizardViewModel WizardViewModel { get; private set; }

        /// <inheritdoc/>
        public bool CanDoCancel
        {
            get
            {
                return this.canDoCancel;
            }

            set
            {
                // Equal values return early, so no redundant notification reaches the bindings.
                if (this.canDoCancel == value)
                {
                    return;
                }

                this.canDoCancel = value;
                this.FirePropertyChanged(() => this.CanDoCancel);
            }
        }

        /// <inheritdoc/>
        public InspectionPlanAdapter InspectionPlan
        {
            get
            {
                return this.inspectionPlan;
            }

            set
            {
                if (this.inspectionPlan == value)
                {
                    return;
                }

                // IsEnabled has no setter and is computed from InspectionPlan, so its change has
                // to be announced here; without the second notification a bound control would keep
                // the enabled state of the previous plan.
                this.inspectionPlan = value;
                this.FirePropertyChanged(() => this.InspectionPlan);
                this.FirePropertyChanged(() => this.IsEnabled);
            }
        }

        /// <inheritdoc/>
        public InspectionFunctionAdapter SelectedInspectionFunction
        {
            get
            {
                return this.selectedInspectionFunction;
            }

            set
            {
                // Reference comparison: reassigning the same adapter is ignored, and a different
                // adapter instance always notifies.
                if (this.selectedInspectionFunction == value)
                {
                    return;
                }

                this.selectedInspectionFunction = value;
                this.FirePropertyChanged(() => this.SelectedInspectionFunction);
            }
        }

        /// <inheritdoc/>
        public InspectionStepAdapter SelectedInspectionStep
        {
            get
            {
                return this.selectedInspectionStep;
            }

            set
            {
                // The selection is kept only here; nothing in this class ties the selected step to
                // the selected function.
                if (this.selectedInspectionStep == value)
                {
                    return;
                }

                this.selectedInspectionStep = value;
                this.FirePropertyChanged(() => this.SelectedInspectionStep);
            }
        }

        /// <inheritdoc/>
        public bool IsEnabled
        {
            get
            {
                // No plan means nothing to edit. With a plan, editing is turned off for a project
                // inspection plan: IsProjectInspectionPlan true gives false, and false gives true.
                if (this.InspectionPlan == null)
                {
                    return false;
                }

                return !this.InspectionPlan.IsProjectInspectionPlan;
            }
        }


        /// <inheritdoc/>
        public IDisplayFilter DescriptionDisplayFilter { get; private set; }

        /// <inheritdoc/>
        public ObservableCollection<IDisplayFilter> DisplayFilterAdapters { get; private set; }

        /// <inheritdoc/>
        public IDisplayFilter VersionDisplayFilter { get; private set; }

        #endregion

        #region ICommands

        /// <inheritdoc/>
        public ICommand AddInspectionFunctionCommand { get; private set; }

        /// <inheritdoc/>
        public ICommand DuplicateInspectionStepCommand { get; private set; }

        /// <inheritdoc/>
        public ICommand MoveInspectionStepCommand { get; private set; }

        /// <inheritdoc/>
        public ICommand RemoveAllInspectionStepsCommand { get; private set; }

        /// <inheritdoc/>
        public ICommand NavigateBackCommand { get; private set; }

        /// <inheritdoc/>
        public ICommand RemoveInspectionStepCommand { get; private set; }

        /// <inheritdoc/>
        [Dependency]
        public ICommand SaveInspectionPlanCommand { get; private set; }

        #endregion
    }
}
