using System;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
  /// <summary>
  /// Can be used inside a using block.
  /// Suspends the auto update of the <see cref="ITraceStateProvider"/>.
  /// The auto update will be restarted, when this variable is disposed.
  /// </summary>
  public class SuspendTraceStateProviderAutoUpdate : ISuspendTraceStateProviderAutoUpdate
  {
    /// <summary>
    /// Suspends auto update from construction until Dispose.
    /// </summary>
    private readonly ITraceStateProvider traceStateProvider;
    private readonly bool noRestartIfConfigurationsNotLoaded;
    private readonly ConfigurationSource configurationSource;

    private bool disposed;

    public SuspendTraceStateProviderAutoUpdate(
        [NotNull] ConfigurationSource configurationSource,
        [NotNull] ITraceStateProvider traceStateProvider,
        bool noRestartIfConfigurationsNotLoaded)
    {
      this.configurationSource = configurationSource;
      this.traceStateProvider = traceStateProvider;
      this.noRestartIfConfigurationsNotLoaded = noRestartIfConfigurationsNotLoaded;
      // Stopping in the constructor means the suspension begins as soon as the object is created.
      this.traceStateProvider.StopAutoUpdate();
    }

    // Finalizer
    ~SuspendTraceStateProviderAutoUpdate()
    {
      // The finalizer passes false, so it never restarts auto update. Only an explicit Dispose
      // does.
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // A second Dispose does nothing, so auto update is started at most once per instance.
      if (disposed)
      {
        return;
      }

      if (disposing)
      {
        disposed = true;

        // With the flag set, auto update stays stopped while the source reports its configurations
        // as not loaded.
        if (noRestartIfConfigurationsNotLoaded == true && configurationSource.AreConfigurationsLoaded == false)
        {
          // Do not restart the auto update
          return;
        }

        traceStateProvider.StartAutoUpdate();
      }
    }
  }
}
