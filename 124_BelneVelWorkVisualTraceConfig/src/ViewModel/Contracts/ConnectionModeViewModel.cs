using System.Windows.Input;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
    public interface IConnectionModeViewModel
    {
        /// <summary>
        /// Gets the common page view model.
        /// </summary>
        /// <value>
        /// The common page view model.
        /// </value>
        ICommonPageViewModel CommonPageViewModel { get; }

        /// <summary>
        /// Commands are settable so the owning view model can supply the implementation for the
        /// current mode.
        /// </summary>
        ICommand CreateNewTraceConfigurationCommand { get; set; }

        ICommand DeleteTraceConfigurationCommand { get; set; }

        ICommand LoadTraceConfigurationFileInfoDataCommand { get; set; }

        ICommand RefreshTraceConfigurationsCommand { get; set; }

        ICommand SaveTraceConfigurationCommand { get; set; }

        ICommand TraceConfigurationFileInfoChangedCommand { get; set; }
    }

    /// <summary>
    /// Online mode adds live trace control on top of the common configuration commands.
    /// </summary>
    public interface IOnlineModeViewModel : IConnectionModeViewModel
    {
        /// <summary>
        /// Name of the trace on the connected controller, as text for display.
        /// </summary>
        string KrcTraceName { get; set; }

        /// <summary>
        /// Current trace state reported by the controller, as text for display.
        /// </summary>
        string KrcTraceState { get; set; }

        /// <summary>
        /// Resources used for the online mode.
        /// </summary>
        /// <value>
        /// The resources.
        /// </value>
        IIndexedResourceAccessor Resources {get;}

        /// <summary>
        /// Gets the start trace command.
        /// </summary>
        /// <value>
        /// The start trace command.
        /// </value>
        ICommand StartTraceCommand { get; }

        /// <summary>
        /// Gets the stop trace command.
        /// </summary>
        /// <value>
        /// The stop trace command.
        /// </value>
        ICommand StopTraceCommand { get; }

        /// <summary>
        /// Gets the trigger trace command.
        /// </summary>
        /// <value>
        /// The trigger trace command.
        /// </value>
        ICommand TriggerTraceCommand { get; }
    }
}
