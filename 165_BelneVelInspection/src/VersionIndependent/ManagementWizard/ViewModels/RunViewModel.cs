/*
 * Backs the page that runs one inspection plan and shows its progress and result. Progress range,
 * value and bar text are plain notifying properties, and a ProgressReporter built over this
 * instance is exposed for reporting progress. Cancelling has two separate paths. The wizard-level
 * CanDoCancel is false while the plan is running. The cancel-execution command is enabled only
 * while the plan is running, and it merely raises the IsCancelRequested flag for whatever checks
 * it. Both read InspectionPlan, so a plan has to be assigned before they are evaluated.
 */
using System;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Views;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages;
using BelneVel.Inspection.VersionIndependent.WizardCommon.ViewModels;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels
{
    /// <summary>
    /// The ViewType attribute pairs this view model with RunPage.
    /// </summary>
    [ViewType(typeof(RunPage))]
    public class RunViewModel : PageViewModelBase, IRunViewModel
    {
        #region Fields

        private InspectionPlanAdapter inspectionPlan;

        private bool isCancelRequested;

        private int progressMaximum;

        private int progressMinimum;

        private int progressValue;

        #endregion

        /// <summary>
        /// The commands passed in are only checked and stored; the cancel command is the one
        /// command built here, and it works on this instance's own state.
        /// </summary>
        public RunViewModel(
            [NotNull] IWizardViewModel wizardViewModel,
            [NotNull] ICommand navigateBackCommand,
            [NotNull] ICommand openResultFileCommand)
            : base(wizardViewModel.Wizard)
        {
            if (navigateBackCommand == null)
            {
                throw new ArgumentNullException(nameof(navigateBackCommand));
            }

            if (openResultFileCommand == null)
            {
                throw new ArgumentNullException(nameof(openResultFileCommand));
            }

            OpenResultFileCommand = openResultFileCommand;

            // RelayCommand gets CancelExecution as its action and CanCancelExecution as its guard,
            // so the command is executable only while InspectionPlan.IsRunning is true.
            CancelInspectionPlanExecutionCommand = new RelayCommand(this.CancelExecution, this.CanCancelExecution);
            NavigateBackCommand = navigateBackCommand;
            ProgressReporter = new ProgressReporter(this);
        }

        #region Properties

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

                this.inspectionPlan = value;
                this.FirePropertyChanged(() => this.InspectionPlan);
            }
        }

        #endregion

        #region ICommands

        /// <inheritdoc/>
        public ICommand OpenResultFileCommand { get; private set; }

        /// <inheritdoc/>
        /// <summary>
        /// Gets back to the state where the plannames are selectable.
        /// </summary>
        public ICommand NavigateBackCommand { get; private set; }

        #endregion

        #region IProgressViewModel

        /// <summary>
        ///     Gets or sets the maximum value of the progress bar.
        /// </summary>
        public int ProgressMaximum
        {
            get
            {
                return this.progressMaximum;
            }

            set
            {
                // Minimum, maximum and value are stored independently, and nothing here keeps
                // ProgressValue between ProgressMinimum and ProgressMaximum; for example, a value
                // of 12 with a maximum of 10 is stored as is.
                if (this.progressMaximum == value)
                {
                    return;
                }

                this.progressMaximum = value;
                this.FirePropertyChanged(() => this.ProgressMaximum);
            }
        }

        /// <summary>
        ///     Gets or sets the minimum value of the progress bar.
        /// </summary>
        public int ProgressMinimum
        {
            get
            {
                return this.progressMinimum;
            }

            set
            {
                if (this.progressMinimum == value)
                {
                    return;
                }

                this.progressMinimum = value;
                this.FirePropertyChanged(() => this.ProgressMinimum);
            }
        }

        /// <summary>
        ///     Gets or sets the value of the progress bar.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                // Repeated reports of the same value raise no event, so only actual movement of
                // the bar reaches the binding.
                if (this.progressValue == value)
                {
                    return;
                }

                this.progressValue = value;
                this.FirePropertyChanged(() => this.ProgressValue);
            }
        }

        private SeverityType highestFailedRunSeverity;

        private InspectionResult inspectionResult;

        public InspectionResult InspectionResult
        {
            get
            {
                return this.inspectionResult;
            }
            // This setter has no equality check, so every assignment, including the same result
            // again or null, raises a notification.
            set
            {
                inspectionResult = value;
                this.FirePropertyChanged(() => this.InspectionResult);
            }
        }

        /// <inheritdoc/>
        public override bool CanDoCancel => !this.InspectionPlan.IsRunning;

        /// <inheritdoc/>
        public bool IsCancelRequested
        {
            get
            {
                return isCancelRequested;
            }
            // Once set to true the flag stays true, because nothing in this class resets it.
            set
            {
                if (isCancelRequested == value)
                {
                    return;
                }

                isCancelRequested = value;
                this.FirePropertyChanged(() => this.IsCancelRequested);
            }
        }

        #endregion

        #region IInspectionPlanRunViewModel

        public ICommand CancelInspectionPlanExecutionCommand
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Guard for the cancel command; it reads IsRunning anew each time the command is asked
        /// whether it can execute.
        /// </summary>
        private bool CanCancelExecution(object obj)
        {
            return this.InspectionPlan.IsRunning;
        }

        /// <summary>
        /// Only records the request; no execution is stopped here. The command parameter is
        /// ignored.
        /// </summary>
        private void CancelExecution(object obj)
        {
            this.IsCancelRequested = true;
        }

        private string progressBarText;

        public string ProgressbarText
        {
            get
            {
                return progressBarText;
            }
            set
            {

                // Ordinal comparison: null and an empty text count as different.
                if (progressBarText == value)
                {
                    return;
                }

                progressBarText = value;
                this.FirePropertyChanged(() => this.ProgressbarText);
            }
        }

        /// <summary>
        ///     Gets the progress reporter.
        /// </summary>
        public IProgressReporter ProgressReporter { get; private set; }
    }
}
