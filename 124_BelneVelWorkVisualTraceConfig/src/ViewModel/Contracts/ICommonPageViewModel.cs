using System.Collections.ObjectModel;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
    using System.Windows.Input;

    /// <summary>
    /// Contract for the page shared by the offline and online modes: source and configuration
    /// selection, record settings and validation state.
    /// </summary>
    public interface ICommonPageViewModel
    {
        /// <summary>
        ///     Gets the apply selected controller version command.
        /// </summary>
        /// <value>
        ///     The apply selected controller version command.
        /// </value>
        ICommand ApplySelectedControllerVersionCommand { get; }

        /// <summary>
        ///     Gets the available controller versions.
        /// </summary>
        /// <value>
        ///     The available controller versions.
        /// </value>
        ObservableCollection<ControllerVersionAdapter> AvailableControllerVersions { get; }

        /// <summary>
        ///     Gets the available sources.
        /// </summary>
        /// <value>
        ///     The available sources.
        /// </value>
        ObservableCollection<ConfigurationSource> AvailableSources { get; }

        /// <summary>
        ///     Gets the current connection mode view model.
        /// </summary>
        /// <value>
        ///     The current connection mode view model.
        /// </value>
        IConnectionModeViewModel CurrentConnectionModeViewModel { get; }

        /// <summary>
        ///     Gets or sets the current trace configuration schema file path.
        /// </summary>
        /// <value>
        ///     The current trace configuration schema file path.
        /// </value>
        string CurrentTraceConfigurationSchemaFilePath { get; set; }

        /// <summary>
        ///     Gets or sets the external trace configuration sources available.
        /// </summary>
        /// <value>
        ///     The external trace configuration sources available.
        /// </value>
        bool ExternalTraceConfigurationSourcesAvailable { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this instance has validation errors.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has validation errors; otherwise, <c>false</c>.
        /// </value>
        bool HasValidationErrors { get; }

        /// <summary>
        ///     Gets the import export command.
        /// </summary>
        /// <value>
        ///     The import export command.
        /// </value>
        ICommand ImportExportCommand { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is refreshing trace configurations.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is refreshing trace configurations; otherwise, <c>false</c>.
        /// </value>
        bool IsRefreshingTraceConfigurations { get; set; }

        /// <summary>
        ///     Gets the offline mode view model.
        /// </summary>
        /// <value>
        ///     The offline mode view model.
        /// </value>
        IConnectionModeViewModel OfflineModeViewModel { get; }

        /// <summary>
        ///     Gets the online mode view model.
        /// </summary>
        /// <value>
        ///     The online mode view model.
        /// </value>
        IOnlineModeViewModel OnlineModeViewModel { get; }

        /// <summary>
        ///     Gets the parent.
        /// </summary>
        /// <value>
        ///     The parent.
        /// </value>
        ITraceConfigurationViewModel Parent { get; }

        /// <summary>
        ///     Gets or sets the pre trigger.
        /// </summary>
        /// <value>
        ///     The pre trigger.
        /// </value>
        int? PreTrigger { get; set; }

        /// <summary>
        ///     Gets a value indicating whether [prevent behaviour execution on selected trace configuration changed].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [prevent behaviour execution on selected trace configuration changed]; otherwise, <c>false</c>.
        /// </value>
        bool PreventBehaviourExecutionOnSelectedTraceConfigurationChanged { get; }

        /// <summary>
        ///     Gets a value indicating whether [prevent behaviour execution selected trace source changed].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [prevent behaviour execution selected trace source changed]; otherwise, <c>false</c>.
        /// </value>
        bool PreventBehaviourExecutionOnSelectedSourceChanged { get; }

        /// <summary>
        ///     Gets or sets the name of the record.
        /// </summary>
        /// <value>
        ///     The name of the record.
        /// </value>
        string RecordName { get; set; }

        /// <summary>
        ///     Gets or sets the record time.
        /// </summary>
        /// <value>
        ///     The record time.
        /// </value>
        double? RecordTime { get; set; }

        /// <summary>
        ///     Gets the refresh online sources command.
        /// </summary>
        /// <value>
        ///     The refresh online sources command.
        /// </value>
        ICommand RefreshOnlineSourcesCommand { get; }

        /// <summary>
        /// Gets the selected configuration container that contains the loaded trace config object.
        /// </summary>
        /// <value>
        /// The selected configuration container.
        /// </value>
        ConfigurationContainer SelectedConfigurationContainer { get; }

        /// <summary>
        ///     Gets the trace configurations.
        /// </summary>
        /// <value>
        ///     The trace configurations.
        /// </value>
        ObservableCollection<TraceConfigurationFileInformation> TraceConfigurations { get; }

        /// <summary>
        ///     Gets the trace source changed command.
        /// </summary>
        /// <value>
        ///     The trace source changed command.
        /// </value>
        ICommand TraceSourceChangedCommand { get; }

        /// <summary>
        ///     Gets or sets the validation errors.
        /// </summary>
        /// <value>
        ///     The validation errors.
        /// </value>
        string ValidationErrors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a new file creation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new file creation; otherwise, <c>false</c>.
        /// </value>
        bool IsNewFileCreation { get; set; }   

        /// <summary>
        /// Returns the current <see cref="SaveAsCommand"/>.
        /// </summary>
        /// <value>
        /// The save as command.
        /// </value>
        ICommand SaveAsCommand { get; set; }

        /// <summary>
        /// Sets the selected trace configuration.
        /// </summary>
        /// <param name="selectedConfigInfo">The selected config information.</param>
        void SetSelectedTraceConfiguration(TraceConfigurationFileInformation selectedConfigInfo);

        /// <summary>
        /// Sets the selected source.
        /// </summary>
        /// <param name="selectedSource">The selected source.</param>
        void SetSelectedSource(ConfigurationSource selectedSource);

        /// <summary>
        /// Called if the value to the <see cref="ICommonPageViewModel.CurrentConnectionModeViewModel"/> property was changed.
        /// </summary>
        void OnCurrentConnectionModeViewModelChanged();
    }
}
