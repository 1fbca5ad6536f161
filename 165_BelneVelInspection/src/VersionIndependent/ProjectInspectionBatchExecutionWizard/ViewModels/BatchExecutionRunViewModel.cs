namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.ViewModels
{
    using System;
    using System.Windows.Input;
    using JetBrains.Annotations;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using WizardCommon.ViewModels;

    /// <summary>
    /// ViewModel-Implementation for the <see cref="IBatchExecutionRunViewModel"/>.
    /// </summary>
    [ViewType(typeof(Views.BatchExecutionRunPage))]
    public class BatchExecutionRunViewModel : PageViewModelBase, IBatchExecutionRunViewModel
    {
        /// <summary>
        /// Indicates whether a cancel has been requested by the user
        /// </summary>
        private bool isCancelRequested;

        /// <summary>
        /// Indicates if batch execution is running.
        /// </summary>
        private bool isRunning;

        /// <summary>
        /// Information about the running inspection plan execution. Will be shown in the wizard running page.
        /// </summary>
        private string runInfo;

        /// <summary>
        /// The current text displayed on the progressbar of batch-execution wizard page.
        /// </summary>
        private string progressBarText;

        /// <summary>
        /// The maximum number of progress steps.
        /// </summary>
        private int progressMaximum;

        /// <summary>
        /// The minimum number of progress steps.
        /// </summary>
        private int progressMinimum;

        /// <summary>
        /// The current count of progress steps.
        /// </summary>
        private int progressValue;

        /// <summary>
        /// The result of the batch run.
        /// </summary>
        private BatchRunResult batchRunResult;

        /// <summary>
        /// The inspection result file path.
        /// </summary>
        private string inspectionResultFilePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionRunViewModel"/> class.
        /// </summary>
        /// <param name="wizard">The wizard.</param>
        /// <param name="navigateToConfigurationPageCommand">Command to navigate to batch execution configuration page.</param>
        /// <param name="openBatchExecutionResultFileCommand">Command to open batch execution result file.</param>
        public BatchExecutionRunViewModel(
                [NotNull] IWizard wizard,
                [NotNull] ICommand navigateToConfigurationPageCommand,
                [NotNull] ICommand openBatchExecutionResultFileCommand)
            : base(wizard)
        {
            if (wizard == null)
            {
                throw new ArgumentNullException("wizard");
            }

            this.OpenBatchExecutionResultFileCommand = openBatchExecutionResultFileCommand
                                                ?? throw new ArgumentNullException(nameof(openBatchExecutionResultFileCommand));

            // Cancel can run only while a batch is running. It sets a flag and does not stop
            // anything by itself.
            this.CancelBatchExecutionRunCommand = new ParameterlessRelayCommand(
                () => { this.IsCancelRequested = true; },
                () => this.IsRunning);

            this.NavigateToConfigurationPageCommand = navigateToConfigurationPageCommand
                                                ?? throw new ArgumentNullException(
                                                    nameof(navigateToConfigurationPageCommand));
        }

        /// <summary>
        /// Gets the command to open the inspection execution result file.
        /// </summary>
        public ICommand OpenBatchExecutionResultFileCommand
        {
            get;
        }

        /// <summary>
        /// Gets the command to navigate to inspection plan execution configuration page.
        /// </summary>
        public ICommand NavigateToConfigurationPageCommand
        {
            get;
        }

        /// <summary> Gets the command to cancel the batch execution run. </summary>
        public ICommand CancelBatchExecutionRunCommand
        {
            get;
        }

        /// <summary>
        /// Gets or sets the maximum number of progress steps.
        /// </summary>
        /// <value>
        /// The maximum number of progress steps.
        /// </value>
        public int ProgressMaximum
        {
            get
            {
                return this.progressMaximum;
            }

            set
            {
                if (this.progressMaximum == value)
                {
                    return;
                }

                this.progressMaximum = value;
                this.FirePropertyChanged(() => this.ProgressMaximum);
            }
        }

        /// <summary>
        /// Gets or sets the minimum number of progress steps.
        /// </summary>
        /// <value>
        /// The minimum number of progress steps.
        /// </value>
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
        /// Gets or sets the current count of progress steps.
        /// </summary>
        /// <value>
        /// The current count of progress steps.
        /// </value>
        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                if (this.progressValue == value)
                {
                    return;
                }

                this.progressValue = value;
                this.FirePropertyChanged(() => this.ProgressValue);
            }
        }

        /// <summary>
        /// Gets or sets the result of the batch run.
        /// </summary>
        public BatchRunResult BatchRunResult
        {
            get
            {
                return this.batchRunResult;
            }

            set
            {
                this.batchRunResult = value;
                // The command requery makes the open-result and navigate commands recheck their
                // state when the result changes.
                this.FirePropertyChangedWithCommandRequery(() => this.BatchRunResult);
            }
        }

        /// <summary>
        /// Gets or sets the batch result file path.
        /// </summary>
        public string InspectionResultFilePath
        {
            get
            {
                return this.inspectionResultFilePath;
            }

            set
            {
                this.inspectionResultFilePath = value;
                this.FirePropertyChanged(() => this.InspectionResultFilePath);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cancel has been requested.
        /// </summary>
        /// <value>
        /// True, if the cancel has been requested; otherwise, false.
        /// </value>
        public bool IsCancelRequested
        {
            get
            {
                // This value is read from the batch thread through the progress reporter, which
                // does not use the dispatcher for this read.
                return isCancelRequested;
            }

            set
            {
                if (this.isCancelRequested == value)
                {
                    return;
                }

                isCancelRequested = value;
                this.FirePropertyChanged(() => IsCancelRequested);
            }
        }

        /// <summary>
        /// Gets or sets the progressbar text.
        /// </summary>
        public string ProgressbarText
        {
            get
            {
                return this.progressBarText;
            }

            set
            {
                if (this.progressBarText == value)
                {
                    return;
                }

                progressBarText = value;
                this.FirePropertyChanged(() => this.ProgressbarText);
            }
        }

        /// <summary>
        /// Gets or sets the run information.
        /// </summary>
        public string RunInfo
        {
            get
            {
                return this.runInfo;
            }

            set
            {
                if (this.runInfo == value)
                {
                    return;
                }

                this.runInfo = value;
                this.FirePropertyChanged(() => this.RunInfo);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether batch execution is running.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return this.isRunning;
            }

            set
            {
                if (this.isRunning == value)
                {
                    return;
                }

                this.isRunning = value;
                this.FirePropertyChanged(() => this.IsRunning);
            }
        }

        /// <summary> Gets a value indicating whether the current page can be cancelled. </summary>
        public override bool CanDoCancel => !this.IsRunning;
    }
}
