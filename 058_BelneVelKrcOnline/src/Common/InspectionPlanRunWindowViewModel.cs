namespace BelneVel.KrcOnline.Common
{
    using System;
    using System.Windows.Input;
    using BelneVel.Common.ViewModel;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.VersionIndependent.Contracts.Views;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.Views;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
    using BelneVel.KrcOnline.Codegeneration.ViewModel;

    /// <summary>
    /// The view model of the window that runs the code generation's inspection plan after the code
    /// was generated.
    /// </summary>
    public class InspectionPlanRunWindowViewModel : PropertyChangedNotifier, IInspectionPlanRunWindowViewModel
    {
        private InspectionPlanAdapter inspectionPlan;
        private InspectionResult inspectionResult;
        private bool isCyclingLogoRunning;
        private string progressbarText;
        private int progressValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionPlanRunWindowViewModel"/> class.
        /// </summary>
        /// <param name="openResultFileCommand">The command opening the result file of the run.</param>
        public InspectionPlanRunWindowViewModel(ICommand openResultFileCommand)
        {
            this.OpenResultFileCommand = openResultFileCommand;
            this.ProgressReporter = new ProgressReporter(this);
            this.ProgressMaximum = 100;
            this.CancelInspectionPlanExecutionCommand = new RelayCommand(o => this.IsCancelRequested = true, o => this.InspectionPlan != null && this.InspectionPlan.IsRunning);
            this.CloseCommand = new RelayCommand(o => this.CloseAction?.Invoke(), o => this.InspectionPlan == null || !this.InspectionPlan.IsRunning);
        }

        public ICommand CancelInspectionPlanExecutionCommand { get; }

        public Action CloseAction { get; set; }

        public string CloseButtonContent => "OK";

        public ICommand CloseCommand { get; set; }

        public InspectionPlanAdapter InspectionPlan
        {
            get
            {
                return this.inspectionPlan;
            }

            set
            {
                this.inspectionPlan = value;
                this.FirePropertyChanged(() => this.InspectionPlan);
            }
        }

        public InspectionResult InspectionResult
        {
            get
            {
                return this.inspectionResult;
            }

            set
            {
                this.inspectionResult = value;
                this.IsCyclingLogoRunning = value == InspectionResult.Running;
                this.FirePropertyChangedWithCommandRequery(() => this.InspectionResult);
            }
        }

        public bool IsCancelRequested { get; set; }

        public bool IsCyclingLogoRunning
        {
            get
            {
                return this.isCyclingLogoRunning;
            }

            set
            {
                this.isCyclingLogoRunning = value;
                this.FirePropertyChanged(() => this.IsCyclingLogoRunning);
            }
        }

        public ICommand OpenResultFileCommand { get; }

        public string ProgressbarText
        {
            get
            {
                return this.progressbarText;
            }

            set
            {
                this.progressbarText = value;
                this.FirePropertyChanged(() => this.ProgressbarText);
            }
        }

        public int ProgressMaximum { get; set; }

        public int ProgressMinimum { get; set; }

        public IProgressReporter ProgressReporter { get; }

        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                this.progressValue = value;
                this.FirePropertyChanged(() => this.ProgressValue);
            }
        }

        public string Title { get; set; }
    }
}
