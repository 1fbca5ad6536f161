using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
  /// <summary>
  /// Interface for ViewModel BatchExecutionRun.
  /// </summary>
  /// <seealso cref="IWizardPageViewModel" />
  /// <seealso cref="IProgressViewModel" />
  public interface IBatchExecutionRunViewModel : IWizardPageViewModel, IProgressViewModel
  {
    /// <summary>
    /// Until it is set, a zero-initialised value reads as Failed, the first enum member, not
    /// NotStarted.
    /// </summary>
    BatchRunResult BatchRunResult { get; set; }

    /// <summary>
    /// Gets the cancel batch execution run command.
    /// </summary>
    ICommand CancelBatchExecutionRunCommand { get; }

    /// <summary>
    /// Gets or sets the inspection result file path.
    /// </summary>
    string InspectionResultFilePath { get; set; }

    /// <summary>
    /// Gets or sets value indicating whether the inspection is running.
    /// </summary>
    bool IsRunning { get; set; }

    /// <summary>
    /// Gets the navigate to configuration page command.
    /// </summary>
    ICommand NavigateToConfigurationPageCommand { get; }

    /// <summary>
    /// Gets open inspection result file command.
    /// </summary>
    ICommand OpenBatchExecutionResultFileCommand { get; }

    /// <summary>
    /// The run info text.
    /// </summary>
    string RunInfo { get; set; }
  }
}
