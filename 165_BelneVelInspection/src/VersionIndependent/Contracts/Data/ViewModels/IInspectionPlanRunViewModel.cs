using System.Windows.Input;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
  /// <summary>
  /// ViewModel interface for a inspection plan configuration.
  /// </summary>
  /// <seealso cref="IInspectionProgressReporterViewModel" />
  public interface IInspectionPlanRunViewModel : IInspectionProgressReporterViewModel, IProgressViewModel
  {
    /// <summary>
    /// Gets or sets the inspection plan.
    /// </summary>
    InspectionPlanAdapter InspectionPlan { get; set; }

    /// <summary>
    /// Gets the open result file command.
    /// </summary>
    ICommand OpenResultFileCommand { get; }

    /// <summary>
    /// Gets the cancel inspection plan execution command.
    /// </summary>
    ICommand CancelInspectionPlanExecutionCommand { get; }
  }
}
