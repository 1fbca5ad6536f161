/*
 * Online counterpart of the offline mode view model. It fills the inherited command properties
 * with online command variants and adds start, stop and trigger commands. It also exposes two
 * notifying text properties, a trace name and a trace state. Every command is created once in the
 * constructor from the same trace configuration view model, common page view model and service
 * provider, and the resource accessor is fetched from that provider at the same time.
 */
using System.Windows.Input;
using BelneVel.Common.ResourceAccess;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode
{
  public class OnlineModeViewModel : ConnectionModeViewModelBase, IOnlineModeViewModel
  {
    private string krcTraceName;

    private string krcTraceState;

    public OnlineModeViewModel(
        ITraceConfigurationViewModel traceConfigViewModel,
        ICommonPageViewModel commonPageViewModel,
        ITraceConfigurationServiceProvider serviceProvider)
      : base(commonPageViewModel)
    {
      StartTraceCommand = new StartTraceCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      // The stop and trigger commands do not receive the trace configuration view model, only the
      // common page view model and the provider.
      StopTraceCommand = new StopTraceCommand(commonPageViewModel, serviceProvider);
      TriggerTraceCommand = new TriggerTraceCommand(commonPageViewModel, serviceProvider);
      CreateNewTraceConfigurationCommand = new CreateNewTraceConfigurationOnlineCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      DeleteTraceConfigurationCommand = new DeleteTraceConfigurationOnlineCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      SaveTraceConfigurationCommand = new SaveTraceConfigurationOnlineCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      LoadTraceConfigurationFileInfoDataCommand = new LoadTraceConfigurationFileInfoDataOnlineCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      TraceConfigurationFileInfoChangedCommand = new TraceConfigurationFileInfoChangedOnlineCommand(traceConfigViewModel, commonPageViewModel, serviceProvider);
      // Unlike the offline refresh command, the online one receives both the common page view
      // model and this instance.
      RefreshTraceConfigurationsCommand = new RefreshTraceConfigurationsOnlineCommand(commonPageViewModel, this, serviceProvider);
      // Resolved once at construction and kept in a private-set property, so later registrations
      // in the provider are not picked up.
      Resources = serviceProvider.GetService<IIndexedResourceAccessor>();
    }

    public IIndexedResourceAccessor Resources { get; private set; }

    public string KrcTraceName
    {
      get
      {
        return krcTraceName;
      }

      set
      {
        // An equal string returns early, so bindings get no change notification for a no-op
        // assignment.
        if (krcTraceName == value)
        {
          return;
        }

        krcTraceName = value;
        FirePropertyChanged(() => KrcTraceName);
      }
    }

    public string KrcTraceState
    {
      get
      {
        return krcTraceState;
      }

      set
      {
        // Same early return as the trace name: a change notification is raised only when the state
        // text actually differs.
        if (krcTraceState == value)
        {
          return;
        }

        krcTraceState = value;
        FirePropertyChanged(() => KrcTraceState);
      }
    }

    public ICommand StartTraceCommand { get; private set; }

    public ICommand StopTraceCommand { get; private set; }

    public ICommand TriggerTraceCommand { get; private set; }
  }
}
