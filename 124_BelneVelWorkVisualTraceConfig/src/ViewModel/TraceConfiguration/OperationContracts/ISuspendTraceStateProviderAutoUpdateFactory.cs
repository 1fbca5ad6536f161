using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  /// <summary>
  /// Creates suspenders that stop the bottom slot's trace state provider from updating itself
  /// during a batch of changes; disposing the suspender triggers one update if it was suspended.
  /// </summary>
  public interface ISuspendTraceStateProviderAutoUpdateFactory
  {

    /// <summary>
    /// An auto update suspender for the trace state provider and with that indirectly for the bottom spslot.
    /// The suspender then updates the state provider, if it was suspended when it was disposed.
    /// </summary>
    /// <param name="commonPageViewModel"> The Common Page viewmodel that contains all information of the currently loaded <see cref="ConfigurationSource"/></param>
    /// <param name="traceStateProvider">The ITraceStateProvider of the bottom slot.</param>
    /// <param name="noRestartIfConfigurationsNotLoaded">If True, the bottomSlot will not be restarted, if the currently selected source does not have any loaded configs (this is the case for FileSources). If False the bottomSlot will always be updated.(this option can be used to combat race conditions when loading new sources.)  </param>
    ISuspendTraceStateProviderAutoUpdate CreateAutoUpdateSuspender(ICommonPageViewModel commonPageViewModel, ITraceStateProvider traceStateProvider, bool noRestartIfConfigurationsNotLoaded);
  }
}
