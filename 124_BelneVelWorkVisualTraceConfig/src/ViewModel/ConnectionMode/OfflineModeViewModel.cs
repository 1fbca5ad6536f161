/*
 * Fills the inherited command properties with the offline command variants, so a view bound to the
 * connection-mode contract gets offline behavior. Each command is built once in the constructor
 * from the same trace configuration view model, common page view model and service provider.
 */
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode
{
  public class OfflineModeViewModel : ConnectionModeViewModelBase
  {
    public OfflineModeViewModel(
        [NotNull] ITraceConfigurationViewModel traceConfigViewModel,
        [NotNull] ICommonPageViewModel commonPageViewModel,
        [NotNull] ITraceConfigurationServiceProvider serviceProvider)
      : base(commonPageViewModel)
    {
      CreateNewTraceConfigurationCommand = new CreateNewTraceConfigurationCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      DeleteTraceConfigurationCommand = new DeleteTraceConfigurationCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      // Unlike its siblings, the offline save command gets no common page view model.
      SaveTraceConfigurationCommand = new SaveTraceConfigurationCommand(traceConfigViewModel, serviceProvider);
      LoadTraceConfigurationFileInfoDataCommand = new LoadTraceConfigurationFileInfoDataCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      TraceConfigurationFileInfoChangedCommand = new TraceConfigurationFileInfoChangedCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      // The refresh command receives this instance instead of the trace configuration and common
      // page view models.
      RefreshTraceConfigurationsCommand = new RefreshTraceConfigurationsCommand(this, serviceProvider);
    }
  }
}
