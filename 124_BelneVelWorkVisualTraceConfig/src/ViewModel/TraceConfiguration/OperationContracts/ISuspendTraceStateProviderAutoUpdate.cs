using System;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  /// <summary>
  /// Stops the automatic update of a trace state provider while it lives; disposing it starts
  /// the update again.
  /// </summary>
  public interface ISuspendTraceStateProviderAutoUpdate : IDisposable
  {
  }
}
