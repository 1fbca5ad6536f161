using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
  /// <summary>
  /// ViewModel interface for Inspection progress report.
  /// </summary>
  public interface IInspectionProgressReporterViewModel : IProgressViewModel
  {
    /// <summary>
    /// Settable so the outcome of a run can be stored on the view model and bound.
    /// </summary>
    InspectionResult InspectionResult { get; set; }

    /// <summary>
    /// Gets the progress reporter.
    /// </summary>
    IProgressReporter ProgressReporter { get; }
  }
}
