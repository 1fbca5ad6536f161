using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode
{
  /// <summary>
  /// Provides the base of commands <see cref="ICommand"/>
  /// </summary>
  public abstract class ConnectionModeViewModelBase : CanExecuteEnabledPropertyChangedNotifier, IConnectionModeViewModel
  {
    /// <summary>
    /// Derived mode view models fill the command properties in their constructors. The common page
    /// view model is set only here.
    /// </summary>
    protected ConnectionModeViewModelBase([NotNull] ICommonPageViewModel commonPageViewModel)
    {
      CommonPageViewModel = commonPageViewModel;
    }

    public ICommand CreateNewTraceConfigurationCommand { get; set; }

    public ICommand DeleteTraceConfigurationCommand { get; set; }

    public ICommand SaveTraceConfigurationCommand { get; set; }

    public ICommand LoadTraceConfigurationFileInfoDataCommand { get; set; }

    public ICommand TraceConfigurationFileInfoChangedCommand { get; set; }

    public ICommand RefreshTraceConfigurationsCommand { get; set; }

    /// <summary>
    /// Provides the view model of the common part of <see cref="Views.CommonPageView"/>
    /// </summary>
    [NotNull]
    public ICommonPageViewModel CommonPageViewModel { get; private set; }
  }
}
