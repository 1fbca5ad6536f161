using JetBrains.Annotations;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.ConnectionMode;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{
    /// <summary>
    /// View model of the common page: holds source and configuration selections, record settings
    /// and validation text, and owns the page commands.
    /// </summary>
    public class CommonPageViewModel : PropertyChangedNotifier, ICommonPageViewModel
    {
        private string currentTraceConfigurationSchemaFilePath;
        private bool externalTraceConfigurationSourcesAvailable;
        private int? preTrigger;
        private string recordName;
        private double? recordTime;
        private string validationErrors;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonPageViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        /// <exception cref="System.ArgumentNullException">
        /// </exception>
        public CommonPageViewModel([NotNull] ITraceConfigurationViewModel parent, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            Parent = parent;
            // Registers itself on the parent before the commands below are built, as they receive
            // the parent.
            parent.CommonPageVM = this;

            // Grouping and sorting go on the default collection view, so every binding to these
            // collections shares the same order and groups.
            TraceConfigurations = new System.Collections.ObjectModel.ObservableCollection<TraceConfigurationFileInformation>();

            var groupDescr = CollectionViewHelper.CreateGroupingIdentifierGroupDescriptions();
            CollectionViewHelper.AddGroupingToCollectionView(TraceConfigurations, groupDescr);
            var traceConfigSortDescriptions = CollectionViewHelper.CreateTraceConfigurationSortDescriptions();
            CollectionViewHelper.AddSortingToCollectionView(TraceConfigurations, traceConfigSortDescriptions);

            AvailableControllerVersions = new System.Collections.ObjectModel.ObservableCollection<ControllerVersionAdapter>();
            var groupDescr1 = CollectionViewHelper.CreateControllerTypeGroupDescriptions();
            CollectionViewHelper.AddGroupingToCollectionView(AvailableControllerVersions, groupDescr1);
            var adapterSortDescr = CollectionViewHelper.CreateControllerVersionAdaptersSortDescriptions();
            CollectionViewHelper.AddSortingToCollectionView(AvailableControllerVersions, adapterSortDescr);

            AvailableSources = new System.Collections.ObjectModel.ObservableCollection<ConfigurationSource>();
            var groupDescr2 = CollectionViewHelper.CreateCellIdGroupDescriptions();
            CollectionViewHelper.AddGroupingToCollectionView(AvailableSources, groupDescr2);
            var configSortDescriptions = CollectionViewHelper.CreateConfigurationSourceSortDescriptions();
            CollectionViewHelper.AddSortingToCollectionView(AvailableSources, configSortDescriptions);

            ImportExportCommand = new ImportExportCommand(Parent, this, traceConfigurationServiceProvider);
            RefreshOnlineSourcesCommand = new RefreshOnlineSourcesCommand(Parent, this, traceConfigurationServiceProvider);
            TraceSourceChangedCommand = new TraceSourceChangedCommand(Parent, this, traceConfigurationServiceProvider);

            // Both mode view models are created up front; CurrentConnectionModeViewModel only
            // switches between them.
            OnlineModeViewModel = new OnlineModeViewModel(Parent, this, traceConfigurationServiceProvider);
            OfflineModeViewModel = new OfflineModeViewModel(Parent, this, traceConfigurationServiceProvider);

            // The container must exist before the getter of CurrentConnectionModeViewModel or the
            // selection setters are used.
            SelectedConfigurationContainer = new ConfigurationContainer();
            ApplySelectedControllerVersionCommand = new ApplySelectedControllerVersionCommand(Parent, this, traceConfigurationServiceProvider);

            SaveAsCommand = new SaveAsCommand(parent, this, traceConfigurationServiceProvider, new SaveAsDialogViewModelBuilder());
        }

        /// <summary>
        /// Gets the selected configuration container.
        /// </summary>
        /// <value>
        /// The selected configuration container.
        /// </value>
        public ConfigurationContainer SelectedConfigurationContainer { get; private set; }

        /// <summary>
        /// Gets the current connection mode view model.
        /// </summary>
        /// <value>
        /// The current connection mode view model.
        /// </value>
        /// <returns>
        /// Returns the offline or online view model depending on the <see cref="ConfigurationSource" />.
        /// </returns>
        public IConnectionModeViewModel CurrentConnectionModeViewModel
        {
            get
            {
                // Without a source, or with a non-online one, the offline view model is used.
                if (SelectedConfigurationContainer.Source != null && SelectedConfigurationContainer.Source.IsOnlineSource)
                {
                    return OnlineModeViewModel;
                }

                return OfflineModeViewModel;
            }
        }

        /// <summary>
        /// Gets the online mode view model.
        /// </summary>
        /// <value>
        /// The online mode view model.
        /// </value>
        public IOnlineModeViewModel OnlineModeViewModel { get; private set; }

        /// <summary>
        /// Gets the offline mode view model.
        /// </summary>
        /// <value>
        /// The offline mode view model.
        /// </value>
        public IConnectionModeViewModel OfflineModeViewModel { get; private set; }

        /// <summary>
        /// Gets the trace source changed command.
        /// </summary>
        /// <value>
        /// The trace source changed command.
        /// </value>
        public ICommand TraceSourceChangedCommand { get; private set; }

        /// <summary>
        /// Gets the apply selected controller version command.
        /// </summary>
        /// <value>
        /// The apply selected controller version command.
        /// </value>
        public ICommand ApplySelectedControllerVersionCommand { get; private set; }

        /// <summary>
        /// Gets the viewable controller version.
        /// </summary>
        /// <value>
        /// The viewable controller version.
        /// </value>
        public System.Collections.ObjectModel.ObservableCollection<ControllerVersionAdapter> AvailableControllerVersions { get; private set; }

        /// <summary>
        /// Gets the refresh configurations command.
        /// </summary>
        /// <value>
        /// The refresh configurations command.
        /// </value>
        public ICommand RefreshOnlineSourcesCommand { get; private set; }

        /// <summary>
        /// Gets or sets the current trace configuration schema file path.
        /// </summary>
        /// <value>
        /// The current trace configuration schema file path.
        /// </value>
        public string CurrentTraceConfigurationSchemaFilePath
        {
            get
            {
                return currentTraceConfigurationSchemaFilePath;
            }

            set
            {
                // Equal values raise no notification.
                if (currentTraceConfigurationSchemaFilePath == value)
                {
                    return;
                }

                currentTraceConfigurationSchemaFilePath = value;
                FirePropertyChanged(() => CurrentTraceConfigurationSchemaFilePath);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the external trace configuration sources are available.
        /// </summary>
        public bool ExternalTraceConfigurationSourcesAvailable
        {
            get
            {
                return externalTraceConfigurationSourcesAvailable;
            }

            set
            {
                // Unchanged values are ignored so no cross-thread dispatch happens needlessly.
                if (externalTraceConfigurationSourcesAvailable == value)
                {
                    return;
                }

                externalTraceConfigurationSourcesAvailable = value;
                // This flag may be set off the UI thread, hence the dispatching notification
                // instead of the expression-based one.
                FireThreadSafePropertyChanged("ExternalTraceConfigurationSourcesAvailable");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has validation errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has validation errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasValidationErrors => !string.IsNullOrEmpty(ValidationErrors);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is refreshing the trace configurations.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is refreshing trace configurations; otherwise, <c>false</c>.
        /// </value>
        public bool IsRefreshingTraceConfigurations { get; set; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public ITraceConfigurationViewModel Parent { get; private set; }

        /// <summary>
        /// Gets or sets the pre trigger.
        /// </summary>
        /// <value>
        /// The pre trigger.
        /// </value>
        public int? PreTrigger
        {
            get
            {
                return preTrigger;
            }

            set
            {
                // Any assignment, even of the same value, marks the configuration as changed.
                preTrigger = value;
                Parent.ConfigChanged = true;
                FirePropertyChanged(() => PreTrigger);
            }
        }

        /// <summary>
        /// Gets or sets the name of the record.
        /// </summary>
        /// <value>
        /// The name of the record.
        /// </value>
        public string RecordName
        {
            get
            {
                return recordName;
            }

            set
            {
                recordName = value;
                // Marked dirty on every set, including loads that assign the stored value.
                Parent.ConfigChanged = true;
                FirePropertyChanged(() => RecordName);
            }
        }

        /// <summary>
        /// Gets or sets the record time.
        /// </summary>
        /// <value>
        /// The record time.
        /// </value>
        public double? RecordTime
        {
            get
            {
                return recordTime;
            }

            set
            {
                recordTime = value;
                Parent.ConfigChanged = true;
                FirePropertyChanged(() => RecordTime);
            }
        }

        /// <summary>
        /// Gets the available sources. (Containing only <see cref="ConfigurationSource"/>.)
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ConfigurationSource> AvailableSources { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the behaviour relevant code is executed on selected trace configuration changed.
        /// </summary>
        public bool PreventBehaviourExecutionOnSelectedTraceConfigurationChanged { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the behaviour relevant code should be executed on selected source changed.
        /// </summary>
        public bool PreventBehaviourExecutionOnSelectedSourceChanged { get; private set; }

        /// <summary>
        /// Gets the trace configurations.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TraceConfigurationFileInformation> TraceConfigurations { get; private set; }

        /// <summary>
        /// Gets the import export command.
        /// </summary>
        /// <value>
        /// The import export command.
        /// </value>
        public ICommand ImportExportCommand { get; private set; }

        /// <summary>
        /// Gets or sets the validation errors.
        /// </summary>
        /// <value>
        /// The validation errors.
        /// </value>
        public string ValidationErrors
        {
            get { return validationErrors; }
            set
            {
                // HasValidationErrors is derived, so its change is raised here alongside; null and
                // empty both count as no errors.
                validationErrors = value;
                FirePropertyChanged(() => ValidationErrors);
                FirePropertyChanged(() => HasValidationErrors);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new file creation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new file creation; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewFileCreation { get; set; }

        /// <summary>
        /// Gets or sets the save as command.
        /// </summary>
        /// <value>
        /// The save as command.
        /// </value>
        public ICommand SaveAsCommand { get; set; }

        /// <summary>
        /// Sets the selected trace configuration.
        /// </summary>
        /// <param name="selectedConfigInfo">The selected configuration information.</param>
        public void SetSelectedTraceConfiguration(TraceConfigurationFileInformation selectedConfigInfo)
        {
            // The flag lets selection-changed handlers tell a programmatic change from a user one;
            // it is reset without try/finally, so an exception leaves it set.
            PreventBehaviourExecutionOnSelectedTraceConfigurationChanged = true;

            // The given object is mapped to the equivalent instance already in
            // TraceConfigurations, so the selection refers to a list entry; without a match it
            // becomes null.
            SelectedConfigurationContainer.ConfigInfo = selectedConfigInfo != null
                                                                  ? TraceConfigurations.FirstOrDefaultEquivalentConfigInfo(selectedConfigInfo)
                                                                  : null;

            PreventBehaviourExecutionOnSelectedTraceConfigurationChanged = false;
        }

        /// <summary>
        /// Sets the selected source.
        /// </summary>
        /// <param name="selectedSource">The selected source.</param>
        public void SetSelectedSource(ConfigurationSource selectedSource)
        {
            // Same guard as for the configuration: handlers reading this flag skip their behaviour
            // while the source is set in code.
            PreventBehaviourExecutionOnSelectedSourceChanged = true;
            SelectedConfigurationContainer.Source = selectedSource;
            PreventBehaviourExecutionOnSelectedSourceChanged = false;
        }

        /// <summary>
        /// The getter has no backing field, so whoever changes the source must call this to refresh
        /// bindings.
        /// </summary>
        public void OnCurrentConnectionModeViewModelChanged()
        {
            FirePropertyChanged(() => CurrentConnectionModeViewModel);
        }

        /// <summary>
        /// Fires the <see cref="PropertyChangedNotifier.PropertyChanged" /> event in a thread safe way.
        /// </summary>
        /// <param name="name">The name of the property which has changed.</param>
        private void FireThreadSafePropertyChanged(string name)
        {
            try
            {
                // Application.Current is null outside a WPF application; the resulting exception
                // is swallowed and no notification is raised.
                Dispatcher dispatcher = Application.Current.Dispatcher;
                // Marshals to the UI thread only when called from another thread; on the UI thread
                // the event is raised directly.
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    // Invokes only if this method is not called from the same thread as the thread that created the Dispatcher
                    // otherwise a dead lock could be caused.
                    dispatcher.Invoke(new Action<string>(base.FirePropertyChanged), name);
                    return;
                }
            }
            catch (Exception)
            {
                // Any failure while dispatching drops the notification silently instead of raising
                // it on the wrong thread.
                return;
            }

            base.FirePropertyChanged(name);
        }
    }
}
