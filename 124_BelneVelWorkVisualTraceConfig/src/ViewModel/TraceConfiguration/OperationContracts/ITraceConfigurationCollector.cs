using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;
  /// <summary>
  /// Component that collects the updated configuration information from the viewmodel. 
  /// </summary>
  public interface ITraceConfigurationCollector
  {
    /// <summary>
    /// Collects stuff updated in viewmodels.
    /// </summary>
    /// <param name="traceConfiguration">The trace configuration.</param>
    void Collect([NotNull] TraceConfiguration traceConfiguration);
  }
}
