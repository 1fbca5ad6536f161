/*
 * Serves as the root view model of the trace configuration editor. It checks and stores the user
 * configuration directory and the feature and template directory, and keeps an observable list of
 * available trace features whose default collection view is sorted by feature name. It also holds
 * the loaded configuration container and a message helper. The common, IO, trigger and user page
 * view models are not created here: they are assigned through settable properties and reach shared
 * resources and options through this object as their parent. The UI framework service is either
 * passed in or fetched from the application on first use.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using BelneVel.Common.ResourceAccess;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;
using BelneVel.Trace.Config.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using Constants = BelneVel.WorkVisual.Trace.Config.Util.Constants;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.Contracts.Trace;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel
{
    public class TraceConfigurationViewModel : ViewModelBase, ITraceConfigurationViewModel
    {
        internal readonly PrettyTraceSource Trace = TraceSourceFactory.GetSource("TraceConfig");

        private bool configChanged;
        private IUIFramework2 uiService;

        /// <summary>
        /// Uses the directories from Constants and chains to the two-argument constructor, so the
        /// same argument checks apply.
        /// </summary>
        public TraceConfigurationViewModel()
            : this(Constants.TraceUserConfigurationDirectory, Constants.TraceFeatureAndTemplateDirectory)
        {
        }

        public TraceConfigurationViewModel([NotNull] string traceUserConfigurationDirectory, [NotNull] string traceFeatureAndTemplateDirectory) :
            base("TraceConfig")
        {
            // The null check runs first, so a null argument gets ArgumentNullException and the
            // IsNullOrEmpty test below only rejects the empty string.
            if (traceUserConfigurationDirectory == null)
            {
                throw new ArgumentNullException("traceUserConfigurationDirectory");
            }

            if (string.IsNullOrEmpty(traceUserConfigurationDirectory))
            {
                throw new ArgumentException("traceUserConfigurationDirectory must not be empty");
            }

            if (traceFeatureAndTemplateDirectory == null)
            {
                throw new ArgumentNullException("traceFeatureAndTemplateDirectory");
            }

            if (string.IsNullOrEmpty(traceFeatureAndTemplateDirectory))
            {
                throw new ArgumentException("traceFeatureAndTemplateDirectory must not be empty");
            }

            TraceUserConfigurationDirectory = traceUserConfigurationDirectory;
            TraceFeatureAndTemplateDirectory = traceFeatureAndTemplateDirectory;

            AvailableTraceFeatures = new ObservableCollection<TraceFeatureDetail>();
            // The sort is added to the default view of the collection, so every binding that uses
            // the default view sees features ordered by TraceFeature.Name ascending, whatever
            // order items are added in.
            var traceFeaturesView = CollectionViewSource.GetDefaultView(AvailableTraceFeatures);
            traceFeaturesView.SortDescriptions.Add(new SortDescription("TraceFeature.Name", ListSortDirection.Ascending));


            this.LoadedConfigurationContainer = new ConfigurationContainer();

            this.MsgHelper = new MessageHelper(null);

            // The path is read from TheApplication once here; the property does not read it again
            // later.
            OptionPackageDirectory = TheApplication.OptionPackagesPath;
        }

        public TraceConfigurationViewModel([NotNull] string traceUserConfigurationDirectory, [NotNull] string traceFeatureAndTemplateDirectory, [NotNull] IUIFramework2 uiService) 
            : this (traceUserConfigurationDirectory, traceFeatureAndTemplateDirectory)
        {
            // The chained constructor has already checked both directories before this runs, so a
            // bad directory is reported before a null uiService.
            if (uiService == null)
            {
                throw new ArgumentNullException("uiService");
            }

            this.uiService = uiService;
        }

        /// <summary>
        /// Contains loaded configurations.
        /// </summary>
        public ConfigurationContainer LoadedConfigurationContainer { get; private set; }

        /// <summary>
        /// Contains the trace features that are available for enablement in the UI.
        /// </summary>
        public ObservableCollection<TraceFeatureDetail> AvailableTraceFeatures { get; private set; }

        public ICommonPageViewModel CommonPageVM { get; set; }

        public bool ConfigChanged
        {
            get { return this.configChanged; }
            // The setter raises the change notification on every assignment, even when the value
            // is unchanged.
            set
            {
                this.configChanged = value;
                this.FirePropertyChanged("ConfigChanged");
            }
        }

        public Boolean ExpertMode
        {
            // Always returns true; there is no setter and no change notification.
            get { return true; }
        }

        public IIOPageViewModel IOPageVM { get; set; }

        public IMessageHelper MsgHelper { get; private set; }

        /// <summary>
        ///     Optionally changes the selected page when the currently selected page is about to change.
        /// </summary>
        public PageSelectionChangedCommand PageSelectionChangedCommand { get; set; }

        /// <summary>
        /// Contains the scope configuration directory.
        /// </summary>
        public String TraceFeatureAndTemplateDirectory { get; private set; }

        /// <summary>
        /// Contains the user configuration directory.
        /// </summary>
        public String TraceUserConfigurationDirectory { get; private set; }

        public String OptionPackageDirectory { get; private set; }

        public ITriggerPageViewModel TriggerPageVM { get; set; }

        public TraceOptionConfiguration TraceOptionConfiguration { get; set; }

        public IUserPageViewModel UserViewPageVM { get; set; }

        public IUIFramework2 UIService
        {
            get
            {
                // The service is fetched from the application and cached in the field, so later
                // reads reuse it. When the three-argument constructor was used, the injected
                // service is returned and no lookup happens.
                if (this.uiService == null)
                {
                    this.uiService = TheApplication.GetEssentialService<IUIFramework2>();
                }
                return this.uiService;
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the class's own Resources member. The
        /// page view models read their localized strings from it, such as the group button
        /// captions.
        /// </summary>
        IIndexedResourceAccessor ITraceConfigurationViewModel.Resources
        {
            get { return this.Resources; }
        }
    }
}
