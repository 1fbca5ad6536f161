/*
 * Creates auto-update suspenders, taking the configuration source from the common page's selected
 * configuration container.
 */
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
  public class SuspendTraceStateProviderAutoUpdateFactory : ISuspendTraceStateProviderAutoUpdateFactory
  {
    public ISuspendTraceStateProviderAutoUpdate CreateAutoUpdateSuspender(
        ICommonPageViewModel commonPageViewModel,
        ITraceStateProvider traceStateProvider,
        bool noRestartIfConfigurationsNotLoaded)
    {
      // Building the suspender stops the provider's auto update at once, and only disposing it
      // restarts the update. With the flag set, the restart is skipped when no configurations are
      // loaded. SelectedConfigurationContainer must be non-null because its Source is read here.
      var createAutoUpdateSuspender = new SuspendTraceStateProviderAutoUpdate(
                                                                    commonPageViewModel.SelectedConfigurationContainer.Source,
                                                                    traceStateProvider,
                                                                    noRestartIfConfigurationsNotLoaded);

      return createAutoUpdateSuspender;
    }
  }
}
