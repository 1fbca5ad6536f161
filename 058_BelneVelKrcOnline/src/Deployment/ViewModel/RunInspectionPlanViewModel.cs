/*
 * Runs an inspection plan on a deployment wizard page and decides from its result whether the
 * wizard may move on. When the page is activated, it takes the first plan from the provider, wraps
 * it in an InspectionPlanAdapter and passes it to the runner executor together with a
 * ProgressReporter. When that reporter raises ProgressFinished, the page either shows the
 * deployment-prevented message or, with auto-next on and a successful run, moves to the next page.
 * InspectionResult is the state that CanDoNext reads, and each assignment requeries commands so
 * the wizard buttons update.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Views;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.KrcOnline.Deployment.View;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.Deployment.ViewModel
{
  [ViewType(typeof(RunInspectionPlanView))]
  public class RunInspectionPlanViewModel : DeploymentPageViewModel, IRunViewModel, IInspectionPlanRunViewModel
  {
    private readonly ICodeGenerationInspectionPlanProvider codeGenerationInspectionPlanProvider;

    private readonly IInspectionPlanRunnerExecutor inspectionPlanRunnerExecutor;

    private string currentStep;

    private bool failedStepWithSeverityErrorOrHigherExists;

    private InspectionPlanAdapter inspectionPlan;

    private bool isCancelRequested;

    private string progressBarText;

    private int progressMaximum;

    private int progressMinimum;

    private int progressValue;

    private SeverityType highestFailedRunSeverity;

    private InspectionResult inspectionResult;

    public RunInspectionPlanViewModel(
      IWizard wizard,
      ICommand openResultFileCommand,
      ICodeGenerationInspectionPlanProvider codeGenerationInspectionPlanProvider,
      IInspectionPlanRunnerExecutor inspectionPlanRunnerExecutor)
      : base(wizard)
    {
      // Initial step text, shown before any plan has been started.
      this.CurrentStep = Resources.StartingInspectionPlanRun;
      this.OpenResultFileCommand = openResultFileCommand;
      this.codeGenerationInspectionPlanProvider = codeGenerationInspectionPlanProvider;
      this.inspectionPlanRunnerExecutor = inspectionPlanRunnerExecutor;

      // Cancel is enabled only while a plan is loaded and running; executing it only raises
      // IsCancelRequested and does not stop the run here.
      this.CancelInspectionPlanExecutionCommand = new RelayCommand(this.CancelExecution, this.CanCancelExecution);
      // The reporter is given this view model; OnActivate subscribes to its ProgressFinished
      // event.
      this.ProgressReporter = new ProgressReporter(this);
    }

    /// <summary>
    /// NotExecuted and Error block Next, while FailedWithWarning and Successful allow it.
    /// FailedWithError allows Next only if the plan does not prevent deployment: with
    /// PreventsDeployment true the result is false, and OnProgressFinished then shows
    /// DeploymentPrevented. Any other enum value throws.
    /// </summary>
    public override bool CanDoNext
    {
      get
      {
        switch (this.InspectionResult)
        {
          case InspectionResult.NotExecuted:
          case InspectionResult.Error:
            return false;

          case InspectionResult.FailedWithWarning:
          case InspectionResult.Successful:
            return true;

          case InspectionResult.FailedWithError:
            return !this.InspectionPlanPreventsDeployment;

          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// This page never allows going back.
    /// </summary>
    public override bool CanDoPrevious => false;

    public InspectionPlanAdapter InspectionPlan
    {
      get => this.inspectionPlan;

      set
      {
        // The comparison is by reference, so assigning the same adapter again raises no
        // notification.
        if (ReferenceEquals(this.inspectionPlan, value))
        {
          return;
        }

        this.inspectionPlan = value;
        this.FirePropertyChanged(() => this.InspectionPlan);
      }
    }

    public ICommand OpenResultFileCommand { get; private set; }

    public ICommand NavigateBackCommand { get; }

    public int ProgressMaximum
    {
      get => this.progressMaximum;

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

    public int ProgressMinimum
    {
      get => this.progressMinimum;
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

    public int ProgressValue
    {
      get => this.progressValue;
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
    /// This is the inverse of CanCancelExecution: the wizard's own cancel is allowed when no plan
    /// is loaded or the plan has stopped running.
    /// </summary>
    public override bool CanDoCancel => this.InspectionPlan == null || !this.InspectionPlan.IsRunning;

    public bool IsCancelRequested
    {
      get => this.isCancelRequested;
      set
      {
        if (this.isCancelRequested == value)
        {
          return;
        }

        this.isCancelRequested = value;
        this.FirePropertyChanged(() => this.IsCancelRequested);
      }
    }

    public string ProgressbarText
    {
      get => this.progressBarText;
      set
      {
        if (this.progressBarText == value)
        {
          return;
        }

        this.progressBarText = value;
        this.FirePropertyChanged(() => this.ProgressbarText);
      }
    }

    public override void OnActivate()
    {
      // Invoking with null clears any message left on the wizard from an earlier activation.
      this.DeploymentWizard.ShowMessage.Invoke(null);
      // The reset keeps CanDoNext false until the new run sets a result.
      this.InspectionResult = InspectionResult.NotExecuted;
      var plans = this.codeGenerationInspectionPlanProvider.GetCodeGenerationInspectionPlansByDefaultPaths().ToList();
      // With no plans, it returns before starting a run and before base.OnActivate, and the result
      // stays NotExecuted, so Next stays disabled.
      if (!plans.Any())
      {
        return;
      }

      // Only the first plan the provider returns is run.
      var codeGenerationInspectionPlan = plans.First();
      this.InspectionPlan = new InspectionPlanAdapter(codeGenerationInspectionPlan.InspectionPlan)
      {
        PreventDeployment = codeGenerationInspectionPlan.PreventsDeployment
      };

      // The flag is copied onto the view model because CanDoNext and ShowErrorMessage read it from
      // here.
      this.InspectionPlanPreventsDeployment = this.InspectionPlan.PreventDeployment;

      // The handler is subscribed before RunCore, so a finish raised while RunCore runs is not
      // missed.
      this.ProgressReporter.ProgressFinished += this.OnProgressFinished;
      this.inspectionPlanRunnerExecutor.RunCore(this.InspectionPlan.InspectionPlan, this.ProgressReporter);

      base.OnActivate();
    }

    /// <summary>
    /// Unsubscribes first, so each activation handles a single finish. If Next is blocked,
    /// ShowErrorMessage runs, but it shows text only for FailedWithError on a deployment-preventing
    /// plan, so NotExecuted and Error show nothing. Auto-advance happens only for Successful, while
    /// FailedWithWarning enables Next but waits for the user.
    /// </summary>
    private void OnProgressFinished(object sender, EventArgs eventArgs)
    {
      if (this.ProgressReporter != null)
      {
        this.ProgressReporter.ProgressFinished -= this.OnProgressFinished;
      }

      if (!this.CanDoNext)
      {
        this.ShowErrorMessage();
        return;
      }

      if (this.DeploymentWizard.AutoNextEnabled && this.InspectionResult == InspectionResult.Successful)
      {
        // Blocks the thread that raised ProgressFinished for 500 ms before navigating.
        Thread.Sleep(500);
        this.DeploymentWizard.NavigateToNextPage();
      }
    }

    public ICommand CancelInspectionPlanExecutionCommand { get; private set; }

    public InspectionResult InspectionResult
    {
      get => this.inspectionResult;

      set
      {
        // There is no equality check: every assignment raises notifications with a command requery
        // for InspectionResult, CanDoNext and CanFinish, even when the value is unchanged.
        this.inspectionResult = value;

        this.FirePropertyChangedWithCommandRequery(() => this.InspectionResult);
        this.FirePropertyChangedWithCommandRequery(() => this.CanDoNext);
        this.FirePropertyChangedWithCommandRequery(() => this.CanFinish);
      }
    }

    public IProgressReporter ProgressReporter { get; private set; }

    public string CurrentStep
    {
      get => this.currentStep;

      set
      {
        if (this.currentStep == value)
        {
          return;
        }

        this.currentStep = value;
        this.FirePropertyChanged(() => this.CurrentStep);
      }
    }

    public bool InspectionPlanPreventsDeployment { get; set; }

    private bool CanCancelExecution(object obj)
    {
      return this.InspectionPlan != null && this.InspectionPlan.IsRunning;
    }

    private void CancelExecution(object obj)
    {
      this.IsCancelRequested = true;
    }

    private void ShowError(string text)
    {
      // If the wizard has no message handler, nothing is shown; null text clears the message
      // instead of showing an empty error.
      if (this.DeploymentWizard.ShowMessage != null)
      {
        this.DeploymentWizard.ShowMessage(
          text == null ? null : new Message(text, Severity.Error));
      }
    }

    private void ShowErrorMessage()
    {
      // The error shows only when the plan prevents deployment and the run failed with an error.
      if (this.InspectionPlanPreventsDeployment && this.InspectionResult == InspectionResult.FailedWithError)
      {
        this.ShowError(Resources.DeploymentPrevented);
      }
    }
  }
}
