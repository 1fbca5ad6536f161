/*
 * Hosts project analysis inside the SYRITIA component framework, together with its settings,
 * sample analyzers and helpers. ProjectAnalysisComponent subscribes to framework lifecycle events
 * in Initialize and adds a status bar control during StartupCompleting. In StartupCompleted it
 * fills its dependency container, builds an AnalyzerManager, and loads triggers through
 * TriggerLoader and analyzers through AnalyzerLoader. When at least one analyzer loads,
 * configuration changes, solution closing and code generation events then drive the manager and
 * the AnalyzerViewModel, which also serves as the notification service.
 * ProjectAnalysisConfiguration and its list items hold XML-serialized settings read from named
 * configuration sections. AnalyzerQuarantine, StateConverter and StringExtensions are standalone
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.ProjectAnalysis.View;
using BelneVel.TransformationService;

namespace BelneVel.ProjectAnalysis
{
    /// <summary>
    /// The component is the single owner of the analyzer manager, container and view model. Most of
    /// its collaborators are created lazily, on first property access, rather than in the
    /// constructor.
    /// </summary>
    public class ProjectAnalysisComponent : SyritiaComponent, IAnalyzerComponent
    {
        private ProjectAnalysisConfiguration _analysisConfiguration;

        private AnalyzerViewModel _analyzerViewModel;

        private IAtomsServices _atomsServices;

        /// <summary>
        /// Created in Initialize from the component framework. It only gets its registrations in
        /// InitContainer, so nothing should be created from it before startup completes.
        /// </summary>
        private Container _container;

        private IAnalyzerLogger _logger;

        private IObjectStore _objectStore;

        private ITransformationService _transformationService;

        private IUIFramework2 _uiFramework2;

        /// <summary> Returns the current analysis configuration. </summary>
        public ProjectAnalysisConfiguration AnalysisConfiguration
        {
            // Built on first access with the configuration service, which loads global settings
            // and the analyzer list immediately. Later reads return that same snapshot; a fresh
            // copy is not read.
            get { return _analysisConfiguration ?? (_analysisConfiguration = new ProjectAnalysisConfiguration(ConfigurationService)); }
        }

        /// <summary> Returns the analyzer manager of the component. </summary>
        public AnalyzerManager AnalyzerManager { get; private set; }

        /// <summary> Returns the StaticAnalyzerViewModel this component communicates with. </summary>
        public AnalyzerViewModel AnalyzerViewModel
        {
            // The view model receives this component. Every caller, including NotificationService,
            // the status bar control and the container registration, shares this one instance.
            get { return _analyzerViewModel ?? (_analyzerViewModel = new AnalyzerViewModel(this)); }
        }

        /// <summary> Returns the current local instance of the atoms services interface in SYRITIA. </summary>
        public IAtomsServices AtomsServices
        {
            // If the framework returns no service, the field stays null, so each later access asks
            // GetService again instead of caching the miss.
            get { return _atomsServices ?? (_atomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices); }
        }

        /// <summary> Returns the current local instance of the logger in SYRITIA. </summary>
        public IAnalyzerLogger Logger
        {
            get { return _logger ?? (_logger = AnalyzerLogger.GetInstance()); }
        }

        /// <summary> Returns the NotificationService for the component. </summary>
        public INotificationService NotificationService
        {
            // The view model is returned directly as the notification service, so notifications
            // and the status bar view share one object.
            get { return AnalyzerViewModel; }
        }

        /// <summary> Returns the current local instance of the object store in SYRITIA. </summary>
        public IObjectStore ObjectStore
        {
            // Same lazy pattern as the other service properties: a null result from GetService is
            // not cached and is retried on the next access.
            get { return _objectStore ?? (_objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
        }

        /// <summary> Returns the current local instance of the transformation service in SYRITIA. </summary>
        public ITransformationService TransformationService
        {
            get { return _transformationService ?? (_transformationService = GetService(typeof(ITransformationService)) as ITransformationService); }
        }

        /// <summary> Returns the current local instance of the UI framework in SYRITIA. </summary>
        public IUIFramework2 UiFramework2
        {
            get { return _uiFramework2 ?? (_uiFramework2 = GetService(typeof(IUIFramework2)) as IUIFramework2); }
        }

        /// <summary>
        /// Maps a configured analyzer name to a concrete type built by the given container, not by
        /// the component's own one. Matching is exact and case-sensitive. Any other name, for
        /// example "SimpleAnalyzer", yields null, so callers must handle a null analyzer.
        /// </summary>
        public IProjectAnalyzer GetAnalyzer(IContainer injectionContainer, string name)
        {
            switch (name)
            {
                case "NoFirmwareVersionAnalyzer":
                    return injectionContainer.Create<NoFirmwareVersionAnalyzer>();

                case "IncorrectDigitalIOsNumberAnalyzer":
                    return injectionContainer.Create<IncorrectDigitalIOsNumberAnalyzer>();

                case "UncontrolledDeviceAnalyzer":
                    return injectionContainer.Create<UncontrolledDeviceAnalyzer>();

                default:
                    return null;
            }
        }

        /// <summary> Initializes the component. </summary>
        public override void Initialize()
        {
            // Startup handlers are attached before base.Initialize so that both StartupCompleting
            // and StartupCompleted are received. OnTerminated detaches all three.
            ComponentFramework.StartupCompleting += OnStartUpCompleting;
            ComponentFramework.StartupCompleted += OnStartUpCompleted;
            ComponentFramework.Terminated += OnTerminated;

            // Created here but only filled with registrations later, in OnStartUpCompleted.
            _container = new Container(ComponentFramework);

            base.Initialize();
        }

        /// <summary> Returns an instance or implementation of the service type. </summary>
        protected override object GetService([NotNull] Type service)
        {
            // Answers the two analysis-specific service types itself and passes every other
            // request to the base implementation. IAnalyzerManager yields null until
            // OnStartUpCompleted has created the manager.
            if (service == typeof(INotificationService))
            {
                return NotificationService;
            }

            if (service == typeof(IAnalyzerManager))
            {
                return AnalyzerManager;
            }

            return base.GetService(service);
        }

        /// <summary> Applies a project analysis configuration. </summary>
        /// <param name="configuration">The configuration.</param>
        private void ApplyConfiguration([NotNull] ProjectAnalysisConfiguration configuration)
        {
            // The null guard runs before any state changes, so a null configuration leaves the
            // manager and the view model untouched.
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // The manager's enabled flag is set unconditionally. The branch below only adjusts the
            // view, and disabling also closes it and stops its activity indication.
            AnalyzerViewModel.AutoNotify = configuration.AutoNotify;
            AnalyzerManager.AnalysisEnabled = configuration.AnalysisEnabled;

            if (configuration.AnalysisEnabled)
            {
                AnalyzerViewModel.AnalysisEnabled = true;
            }
            else
            {
                AnalyzerViewModel.AnalysisEnabled = false;
                AnalyzerViewModel.IsOpen = false;
                AnalyzerViewModel.Stop();
            }
        }

        private AnalyzerTriggerConfiguration[] GetTriggerConfiguration(ISyritiaConfigurationService configurationService)
        {
            // A missing or differently typed section becomes an empty array. This keeps
            // TriggerLoader.LoadTriggers, which rejects null, from throwing when no triggers are
            // configured.
            return configurationService.ReadConfiguration("BelneVel.ProjectAnalysis.Triggers") as AnalyzerTriggerConfiguration[] ?? new AnalyzerTriggerConfiguration[0];
        }

        private void InitContainer()
        {
            // The logger is registered as a factory with singleton lifetime, and the notification
            // service as the existing view model instance. Both must be registered before the
            // first Create call in OnStartUpCompleted so that constructors asking for them can be
            // satisfied.
            _container.Register<IAnalyzerLogger>(container => AnalyzerLogger.GetInstance()).WithLifetime(Lifetime.Singleton);
            _container.Register<INotificationService>(NotificationService).WithLifetime(Lifetime.Singleton);
        }

        /// <summary> Called when the analyzer run finishes. </summary>
        private void OnAnalyzerRunFinished(object sender, EventArgs eventArgs)
        {
            // Stop is checked for null before it is called, so a view model without a stop
            // delegate is tolerated at the end of a run.
            if (AnalyzerViewModel.Stop != null)
            {
                AnalyzerViewModel.Stop();
            }
        }

        /// <summary> Called when the analyzer run starts. </summary>
        private void OnAnalyzerRunStarted(object sender, EventArgs e)
        {
            // Mirrors OnAnalyzerRunFinished: the start delegate is invoked only when it is set.
            if (AnalyzerViewModel.Start != null)
            {
                AnalyzerViewModel.Start.Invoke();
            }
        }

        /// <summary>
        /// Paired with OnCodegenerationStarted: triggers suppressed at the start of a
        /// transformation are re-enabled once it finishes.
        /// </summary>
        private void OnCodegenerationFinished(object sender, EventArgs e)
        {
            AnalyzerManager.EnableTriggers();
        }

        private void OnCodegenerationStarted(object sender, EventArgs eventArgs)
        {
            // Suppresses triggers while code generation runs, presumably so changes made by the
            // transformation do not start analysis runs in the middle of it.
            AnalyzerManager.SuppressTriggers();
        }

        /// <summary> Called when the configuration changes. </summary>
        private void OnConfigurationChanged(object sender, SectionChangedEventArgs e)
        {
            // Only sections deserialized as ProjectAnalysisConfiguration are applied; any other
            // section type is ignored.
            if (e.ConfigurationSection is ProjectAnalysisConfiguration configuration)
            {
                ApplyConfiguration(configuration);
            }
        }

        /// <summary> Called when the solution was closed. </summary>
        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // Ignored results are dropped first so a newly opened solution starts without them.
            IgnoredResults.Clear();
            // IsOpen is computed before the notifications are cleared. The view therefore stays
            // open only if notifications existed at the moment the solution closed.
            AnalyzerViewModel.IsOpen = !AnalyzerViewModel.IsEmpty;
            AnalyzerViewModel.ClearNotifications(false);
        }

        /// <summary> Called when the SYRITIA startup is completed. </summary>
        private void OnStartUpCompleted(object sender, EventArgs e)
        {
            //Save some constructor time with doing all the
            //initialization in the StartupCompleted event
            InitContainer();

            // The UI language comes from the startup language section when one exists. Otherwise
            // the current WinForms culture name is used, for example "de-DE". The resulting
            // culture is handed to the manager.
            var section = (StartupUILanguageConfiguration)ConfigurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage");
            var cultureInfo = new System.Globalization.CultureInfo(section != null ? section.LanguageName : System.Windows.Forms.Application.CurrentCulture.Name);

            // Created through the container so its dependencies come from the registrations made
            // just above.
            AnalyzerManager = _container.Create<AnalyzerManager>();
            // This is an early value taken from the lazily built configuration. ApplyConfiguration
            // further down overwrites it with a fresh read once analyzers are known to exist.
            AnalyzerManager.AnalysisEnabled = AnalysisConfiguration.AnalysisEnabled;
            AnalyzerManager.Culture = cultureInfo;

            // Triggers are loaded before analyzers, and each loaded item is passed straight to the
            // manager through the callback.
            _container.Create<TriggerLoader>().LoadTriggers(GetTriggerConfiguration(ConfigurationService), AnalyzerManager.AddTrigger);
            _container.Create<AnalyzerLoader>().LoadAnalyzers(AnalysisConfiguration, AnalyzerManager.AddAnalyzer);

            // With no analyzers the method stops here. The manager keeps its triggers, but no run,
            // configuration, solution or transformation handlers are attached.
            if (AnalyzerManager.Analyzers.Count == 0)
            {
                return;
            }

            // Runs only after both loaders finish, so it sees the complete set of analyzers when
            // deciding which triggers are unused.
            AnalyzerManager.RemoveUnusedTriggers();
            AnalyzerManager.RunStarted += OnAnalyzerRunStarted;
            AnalyzerManager.RunFinished += OnAnalyzerRunFinished;

            // Applies the stored section, or defaults with analysis enabled and auto-notify on.
            // The change handler is attached afterwards, so later edits reapply through
            // OnConfigurationChanged.
            ApplyConfiguration(ReadConfig());
            ConfigurationService.Sections["BelneVel.ProjectAnalysis"].ConfigurationChanged += OnConfigurationChanged;
            ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
            TransformationService.TransformationStarted += OnCodegenerationStarted;
            TransformationService.TransformationFinished += OnCodegenerationFinished;
        }

        /// <summary> Called when the SYRITIA startup is completing. </summary>
        private void OnStartUpCompleting(object sender, EventArgs e)
        {
            // Runs before StartupCompleted, so the view model exists and is shown before the
            // analyzer manager is created.
            ISyritiaStatusBarPanel2 statusPanel = UiFramework2.StatusBarPanels.CreatePanel();

            // A 16 by 16 WinForms ElementHost wraps the WPF AnalyzerControl so that it can sit in
            // the status bar panel.
            var host = new System.Windows.Forms.Integration.ElementHost
                       {
                           Width = 16,
                           Height = 16,
                           Child = new AnalyzerControl(AnalyzerViewModel)
                       };

            statusPanel.Control = host;
        }

        /// <summary> Called when the component is terminated. </summary>
        private void OnTerminated(object sender, EventArgs e)
        {
            // Detaches the framework, solution and transformation handlers. Any exception is
            // written to the trace and swallowed, so termination continues.
            try
            {
                ComponentFramework.StartupCompleting -= OnStartUpCompleting;
                ComponentFramework.StartupCompleted -= OnStartUpCompleted;
                ComponentFramework.Terminated -= OnTerminated;

                ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
                TransformationService.TransformationStarted -= OnCodegenerationStarted;
                TransformationService.TransformationFinished -= OnCodegenerationFinished;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary> Read the configuration from the configurationService. </summary>
        private ProjectAnalysisConfiguration ReadConfig()
        {
            // Reads the main section on every call. A missing or differently typed result yields a
            // fresh default configuration rather than null.
            var section = ConfigurationService.ReadConfiguration("BelneVel.ProjectAnalysis");
            return section as ProjectAnalysisConfiguration ?? new ProjectAnalysisConfiguration();
        }
    }

    /// <summary>
    /// One configured analyzer entry, serialized as a ProjectAnalyzer element with its settings as
    /// attributes and nested Analyzer child elements.
    /// </summary>
    [XmlRoot("ProjectAnalyzer")]
    public class ProjectAnalyzerConfigElement : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Defaults to true so that an entry without an Enabled attribute counts as enabled. The
        /// DefaultValue attribute on the property matches this value.
        /// </summary>
        private bool enabled = true;

        public ProjectAnalyzerConfigElement()
        {
            // Set in the constructor so a missing Triggers attribute leaves the same value as the
            // DefaultValue attribute. XmlSerializer also omits the attribute when writing this
            // value.
            Triggers = "ObjectStoreChanged";
            Analyzers = new List<ChildAnalyzer>();
        }

        [XmlAttribute("Component")]
        public string Component { get; set; }

        [XmlAttribute("Enabled")]
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Name is marked as the key of the list item, so it identifies the entry within the
        /// configured list.
        /// </summary>
        [XmlAttribute("Name")]
        [System.Configuration.ConfigurationProperty("Name", IsKey = true)]
        public string Name { get; set; }

        [XmlAttribute("Triggers")]
        [System.ComponentModel.DefaultValue("ObjectStoreChanged")]
        public string Triggers { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlElement("Analyzer")]
        public List<ChildAnalyzer> Analyzers { get; set; }
    }

    /// <summary>
    /// A nested analyzer entry under a ProjectAnalyzer element. It has its own name and trigger
    /// string.
    /// </summary>
    public class ChildAnalyzer : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The field initializer gives the same default as the parent entry. An element without a
        /// Triggers attribute keeps "ObjectStoreChanged".
        /// </summary>
        private string triggers = "ObjectStoreChanged";

        [XmlAttribute("Name")]
        [System.Configuration.ConfigurationProperty("Name", IsRequired = true, IsKey = true)]
        public string Name { get; set; }

        [XmlAttribute("Triggers")]
        [System.ComponentModel.DefaultValue("ObjectStoreChanged")]
        public string Triggers
        {
            get { return triggers; }
            set { triggers = value; }
        }
    }

    /// <summary>
    /// Global analysis settings plus the configured analyzer list. The list is read from a separate
    /// section because it is excluded from XML serialization.
    /// </summary>
    [XmlRoot("ProjectAnalysisConfiguration")]
    public class ProjectAnalysisConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The public section name is the one ProjectAnalysisComponent reads and watches. The
        /// private name below holds the analyzer entries.
        /// </summary>
        public const string ProjectAnalysisSectionName = "BelneVel.ProjectAnalysis";
        private const string SectionName = "BelneVel.ProjectAnalysis.Analyzers";
        /// <summary>
        /// Field defaults match the DefaultValue attributes below. A deserialized or freshly
        /// constructed object with no stored attributes therefore has analysis enabled, auto-notify
        /// on, a delay of 300 and 10 worker threads.
        /// </summary>
        private double analysisDelay = 300;

        private bool analysisEnabled = true;

        private ISyritiaConfigurationService configurationService;

        private string messageId = string.Empty;
        private bool autoNotify = true;

        private int maximumWorkerThreads = 10;

        /// <summary>
        /// Used by the XML serializer and by ReadConfig's fallback. No configuration service is
        /// stored and nothing is loaded.
        /// </summary>
        public ProjectAnalysisConfiguration()
        {
            Analyzers = new List<ProjectAnalyzerConfigElement>();
        }

        /// <summary>
        /// Chains to the parameterless constructor for the empty list, then loads global settings
        /// before the analyzer entries. The service is kept for Save.
        /// </summary>
        public ProjectAnalysisConfiguration([NotNull] ISyritiaConfigurationService configurationService)
            : this()
        {
            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            this.configurationService = configurationService;
            LoadGlobalSettings(configurationService);
            LoadAnalyzers(configurationService);
        }

        /// <summary> Gets or sets the list of analyzers. </summary>
        [XmlIgnore()]
        public List<ProjectAnalyzerConfigElement> Analyzers { get; set; }

        [XmlAttribute("AnalysisDelay")]
        [System.ComponentModel.DefaultValue(300d)]
        public double AnalysisDelay
        {
            get { return analysisDelay; }
            set
            {
                analysisDelay = value;
            }
        }

        [XmlAttribute("AnalysisEnabled")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AnalysisEnabled
        {
            get { return analysisEnabled; }
            set
            {
                analysisEnabled = value;
            }
        }

        [XmlAttribute("AutoNotify")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoNotify
        {
            get { return autoNotify; }
            set
            {
                autoNotify = value;
            }
        }

        [XmlAttribute("MaximumWorkerThreads")]
        [System.ComponentModel.DefaultValue(10)]
        public int MaximumWorkerThreads
        {
            get { return maximumWorkerThreads; }
            set
            {
                maximumWorkerThreads = value;
            }
        }

        /// <summary>
        /// Writes this whole object back under the public section name, through the service passed
        /// to the second constructor.
        /// </summary>
        public void Save()
        {
            configurationService.WriteConfiguration(ProjectAnalysisSectionName, this);
        }

        private void LoadAnalyzers(ISyritiaConfigurationService configurationService)
        {
            // The analyzer entries are stored as an array section. A missing or differently typed
            // section leaves the list empty.
            var section = configurationService.ReadConfiguration(SectionName) as ProjectAnalyzerConfigElement[];
            if (section != null)
            {
                foreach (ProjectAnalyzerConfigElement element in section)
                {
                    Analyzers.Add(element);
                }
            }
        }

        private void LoadGlobalSettings(ISyritiaConfigurationService configurationService)
        {
            // Subscribes to change notifications on the watched section before reading it.
            configurationService.Sections[ProjectAnalysisSectionName].ConfigurationChanged += OnConfigurationChanged;

            // Only the four scalar settings are copied from the stored section. The analyzer list
            // comes from its own section in LoadAnalyzers.
            var section = configurationService.ReadConfiguration(ProjectAnalysisSectionName) as ProjectAnalysisConfiguration;

            if (section != null)
            {
                AnalysisEnabled = section.AnalysisEnabled;
                AutoNotify = section.AutoNotify;
                AnalysisDelay = section.AnalysisDelay;
                MaximumWorkerThreads = section.MaximumWorkerThreads;
            }
        }

        /// <summary> Called when configuration has changed. </summary>
        private void OnConfigurationChanged(object sender, SectionChangedEventArgs sectionChangedEventArgs)
        {
        }
    }

    /// <summary>
    /// Sample analyzer for device controllers, driven by the controller's display name.
    /// </summary>
    public class SimpleAnalyzer : IProjectAnalyzer<IDeviceController>
    {
        /// <summary>
        /// Triggers is left unset here, so a value has to be assigned from outside.
        /// </summary>
        public string Name => "SimpleAnalyzer";
        public string Triggers { get; set; }

        /// <summary>
        /// Builds a solution whose delegate renames a controller passed to it. It returns false,
        /// without changing anything, when the argument is not an IDeviceController.
        /// </summary>
        private Solution CreateRename(object tag)
        {
            return new Solution(
                                "Rename controller to 'OtherName' ?",
                                o =>
                                {
                                    var c = o as IDeviceController;
                                    if (c == null)
                                    {
                                        return false;
                                    }

                                    // The rename is made inside an OsTrans on the controller, and
                                    // EndUpdate is called before the using block disposes it.
                                    using (var trans = new OsTrans(c))
                                    {
                                        c.DisplayName = "OtherName";
                                        trans.EndUpdate();
                                    }

                                    return true;
                                },
                                tag);
        }

        /// <summary>
        /// This is an iterator, so none of the checks run until the caller enumerates the results.
        /// The name checks are independent, so one controller can produce several results.
        /// </summary>
        public IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // For "A" the result key is built from controller.Name, while the other checks use
            // DefaultName(). The attached solution uses the Rename method below with the
            // controller as its tag.
            if (controller.DisplayName == "A")
            {
                var result = AnalyzerResult.Info(
                                                 this,
                                                 controller.Name + "#AIsInvalid",
                                                 "The name 'A' is not allowed",
                                                 new Solution("Rename to B", Rename, controller)
                );
                yield return result;
            }


            if (controller.DisplayName == "Invalid")
            {
                var result = AnalyzerResult.Error(
                                                  this,
                                                  controller.DefaultName() + "#InvalidIsWrong",
                                                  "The name 'Invalid' is not allowed",
                                                  CreateRename(controller)
                );
                yield return result;
            }

            // A controller named "Error" makes the enumeration throw on its first step, because
            // none of the earlier checks match that name.
            if (controller.DisplayName == "Error")
            {
                throw new InvalidOperationException("analyzer caused an exception");
            }

            // Unlike the exact checks above, this comparison ignores case, so "sleep" and "SLEEP"
            // also match.
            if (controller.DisplayName.Equals("Sleep", StringComparison.InvariantCultureIgnoreCase))
            {
                var result = AnalyzerResult.Error(
                                                  this,
                                                  controller.DefaultName() + "#SleepNeedsLong",
                                                  "The name 'Sleep' needed 5 seconds to analyse",
                                                  new Solution("Rename to OtherName", Rename, controller)
                );
                // Busy-waits until 5000 ms of elapsed time have passed before yielding, keeping
                // the enumerating thread occupied for that whole time.
                var watch = new System.Diagnostics.Stopwatch();
                watch.Start();
                do
                {
                    // do nothing
                } while (watch.ElapsedMilliseconds < 5000);

                yield return result;
            }
        }

        /// <summary>
        /// Method form of the rename used by the "A" and "Sleep" results. It sets the display name
        /// to "FromAToB" and returns false when the tag is not a controller.
        /// </summary>
        private bool Rename(object tag)
        {
            var o = tag as IDeviceController;
            if (o == null)
            {
                return false;
            }

            using (var trans = new OsTrans(o))
            {
                o.DisplayName = "FromAToB";
                trans.EndUpdate();
            }

            return true;
        }
    }

    /// <summary>
    /// Sample analyzer for active devices that flags short display names.
    /// </summary>
    public class SimpleDeviceAnalyzer : IProjectAnalyzer<IActiveDevice>
    {
        public string Name => "SimpleDeviceAnalyzer";
        public string Triggers { get; set; }

        public IEnumerable<AnalyzerResult> Analyze(IActiveDevice device)

        {
            // The limit is inclusive: "Pump" (4 characters) is flagged, "Pumps" (5) is not. A
            // flagged device gets both a delete and a rename solution.
            if (device.DisplayName.Length <= 4)
            {
                var result = AnalyzerResult.Warning(
                                                    this,
                                                    device.DefaultName() + "#NameToShort",
                                                    "Name of the device " + device.DisplayName + " to short.",
                                                    Delete(device),
                                                    Rename(device));
                yield return result;
            }
        }

        /// <summary>
        /// Builds a solution that removes the device inside an OsTrans. It returns false when the
        /// argument is not an IActiveDevice.
        /// </summary>
        private Solution Delete(object tag)
        {
            return new Solution(
                                "Delete Device ?",
                                o =>
                                {
                                    var c = o as IActiveDevice;
                                    if (c == null)
                                    {
                                        return false;
                                    }

                                    using (var trans = new OsTrans(c))
                                    {
                                        c.Remove();
                                        trans.EndUpdate();
                                    }

                                    return true;
                                },
                                tag
            );
        }

        /// <summary>
        /// Builds a solution that sets the display name to "NewNamedDevice" inside an OsTrans, with
        /// the same type check as Delete.
        /// </summary>
        private Solution Rename(object tag)
        {
            return new Solution(
                                "Rename device to 'NewNamedDevice' ?",
                                o =>
                                {
                                    var c = o as IActiveDevice;
                                    if (c == null)
                                    {
                                        return false;
                                    }

                                    using (var trans = new OsTrans(c))
                                    {
                                        c.DisplayName = "NewNamedDevice";
                                        trans.EndUpdate();
                                    }

                                    return true;
                                },
                                tag
            );
        }
    }

    /// <summary> Handles quarantine of analyzers that cause exceptions too often. </summary>
    public class AnalyzerQuarantine
    {
        /// <summary>
        /// Counts from 1. With a limit of 3, the third failure with the same analyzer and exception
        /// type is the first to request quarantine.
        /// </summary>
        private const int MaxErrorsBeforeQuarantine = 3;
        /// <summary>
        /// Error counts are kept per analyzer name and, within that, per exception type. Entries
        /// are never reset or removed.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Type, int>> errorHistory = new Dictionary<string, Dictionary<Type, int>>();
        private readonly object lockObject = new object();

        /// <summary> Checks if an analyzer needs to be put into analysis quarantine. </summary>
        /// <param name="analyzerName"> Name of the analyzer. </param>
        /// <param name="exceptionType"> The exception type. </param>
        /// <returns> True if the analyzer has to be put into quarantine, otherwise false. </returns>
        public bool CheckIfQuarantineNeeded(string analyzerName, Type exceptionType)
        {
            // Null arguments return false without recording anything, so they never count toward
            // quarantine.
            if (analyzerName == null || exceptionType == null)
            {
                return false;
            }

            // Lookup, insertion and increment happen under one lock so that concurrent reports for
            // the same analyzer cannot lose a count.
            lock (lockObject)
            {
                if (!errorHistory.ContainsKey(analyzerName))
                {
                    errorHistory[analyzerName] = new Dictionary<Type, int>();
                }

                var analyzerHist = errorHistory[analyzerName];
                if (!analyzerHist.ContainsKey(exceptionType))
                {
                    analyzerHist[exceptionType] = 0;
                }

                // Example: two NullReferenceExceptions and two InvalidOperationExceptions from one
                // analyzer each reach 2 and return false. A third NullReferenceException reaches 3
                // and returns true, as does every later one.
                analyzerHist[exceptionType]++;

                if (analyzerHist[exceptionType] >= MaxErrorsBeforeQuarantine)
                {
                    return true;
                }

                return false;
            }
        }
    }

    /// <summary> Value converter used for notification arrow in status bar. The arrow icon is displayed depending on the notification state.
    /// </summary>
    public class StateConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The binding parameter selects which state the element represents, and the bound value is
        /// the current state name. "info" and any unrecognised parameter both use Normal.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (parameter as string)
            {
                case "none": return None(value as string);
                case "error": return Error(value as string);
                case "warning": return Warning(value as string);
                case "info": return Normal(value as string);
                default: return Normal(value as string);
            }
        }

        /// <summary>
        /// Returns Visible only for an exact, case-sensitive match. Hidden keeps the element's
        /// layout space, so the icons in the status bar do not shift.
        /// </summary>
        private System.Windows.Visibility None(string value)

        {
            if (value == "None")
            {
                return System.Windows.Visibility.Visible;
            }

            return System.Windows.Visibility.Hidden;
        }

        private System.Windows.Visibility Error(string value)

        {
            if (value == "Error")
            {
                return System.Windows.Visibility.Visible;
            }

            return System.Windows.Visibility.Hidden;
        }

        private System.Windows.Visibility Warning(string value)

        {
            if (value == "Warning")
            {
                return System.Windows.Visibility.Visible;
            }

            return System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Tests the bound value against "None", so an "info" element is visible in exactly the
        /// same cases as a "none" element.
        /// </summary>
        private System.Windows.Visibility Normal(string value)

        {
            if (value == "None")
            {
                return System.Windows.Visibility.Visible;
            }

            return System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Conversion goes one way only; binding back from the target throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary> String extension methods for analyzer resources </summary>
    public static class StringExtensions
    {
        /// <summary> Converts a comma seperated string to a list of elements. </summary>
        /// <param name="commaSeperatedElements"> The element list as comma seperated string. </param>
        /// <returns> A list of elements. </returns>
        public static IEnumerable<string> ToSeperatedElements(this string commaSeperatedElements)
        {
            // A null input returns null rather than an empty list, so callers must check the
            // result before enumerating.
            if (commaSeperatedElements == null)
            {
                return null;
            }

            var result = new List<string>();

            // Each part is trimmed of spaces and tabs only, and empty parts are kept. "a, b,,c"
            // gives "a", "b", "" and "c", and an empty string gives one empty element.
            foreach (string element in commaSeperatedElements.Split(','))
            {
                string part = element.Trim(' ', '\t');
                result.Add(part);
            }

            return result;
        }
    }

    /// <summary> Event arguments for requests from trigger implementations. </summary>
    public class TriggerEventArgs : EventArgs
    {
        /// <summary> Initializes a new instance of the <see cref="TriggerEventArgs"></see> class. </summary>
        /// <param name="triggerName"> Name of the trigger. </param>
        public TriggerEventArgs(string triggerName)
        {
            // Carries the name of the trigger that raised the request.
            TriggerName = triggerName;
        }

        /// <summary> Gets the name of the trigger. </summary>
        public string TriggerName { get; set; }
    }

    /// <summary> Loads the analyzer triggers described by the trigger configuration. </summary>
    public class TriggerLoader
    {
        /// <summary>
        /// Format strings passed to the logger. The numbered placeholders are filled with trigger
        /// or component names.
        /// </summary>
        internal const string AddedTriggerMessage = "Added trigger: {0}";

        internal const string ComponentNotFoundMessage = "The component '{0}' of the trigger '{1}' was not found!";

        internal const string CreateTriggerInstanceFailedMessage = "Could not create an instance of the trigger '{0}' !";

        internal const string TriggerComponentFoundMessage = "Trigger component found: {0}";

        private readonly ISyritiaComponentFramework componentFramework;

        public TriggerLoader([NotNull] IContainer container, [NotNull] ISyritiaComponentFramework componentFramework, [NotNull] IAnalyzerLogger logger)
        {
            this.componentFramework = componentFramework;
            Container = container;
            Logger = logger;
        }

        protected IContainer Container { get; private set; }

        protected IAnalyzerLogger Logger { get; private set; }

        /// <summary>
        /// Each configuration entry is handled on its own, and its failures are logged inside the
        /// load methods. One bad entry therefore does not stop the rest.
        /// </summary>
        public void LoadTriggers(
            [NotNull] AnalyzerTriggerConfiguration[] triggerConfiguration,
            Action<IAnalyzerTrigger> loadedCallback
        )
        {
            if (triggerConfiguration == null)
            {
                throw new ArgumentNullException("triggerConfiguration");
            }

            foreach (AnalyzerTriggerConfiguration trigger in triggerConfiguration)
            {
                if (trigger == null)
                {
                    continue;
                }

                // A component name takes precedence over a type name when both are set. Entries
                // with neither, like null entries, are skipped without logging.
                if (trigger.Component != null)
                {
                    using (var bracket = Logger.CreateBracket("Loading trigger component"))
                    {
                        LoadTriggerComponent(loadedCallback, trigger);
                    }
                }
                else if (trigger.Type != null)
                {
                    using (var bracket = Logger.CreateBracket("Loading stand alone trigger"))
                    {
                        LoadTrigger(trigger, loadedCallback);
                    }
                }
            }
        }

        private void LoadTrigger(AnalyzerTriggerConfiguration trigger, Action<IAnalyzerTrigger> loadedCallback)
        {
            try
            {
                // Type.GetType resolves only assembly-qualified names, apart from types in the
                // calling assembly or mscorlib. A shorter name logs an error and loads nothing.
                var type = Type.GetType(trigger.Type);
                if (type == null)
                {
                    Logger.Error("The type '{0}' of the trigger '{1}' could not be resolved!", trigger.Type, trigger.Name);
                    return;
                }

                // The container builds the instance so its dependencies are injected. A type that
                // does not implement IAnalyzerTrigger is logged and skipped.
                var obj = Container.Create(type) as IAnalyzerTrigger;
                if (obj == null)
                {
                    Logger.Error(CreateTriggerInstanceFailedMessage, trigger.Name);
                    return;
                }

                loadedCallback(obj);
                Logger.Info(AddedTriggerMessage, obj.Name);
            }
            catch (Exception e)
            {
                Logger.Error("Loading error: {0}", e.Message);
            }
        }

        private void LoadTriggerComponent(Action<IAnalyzerTrigger> loadedCallback, AnalyzerTriggerConfiguration trigger)
        {
            try
            {
                // The trigger is looked up among the triggers offered by the named component. Null
                // trigger entries returned by the component are logged and skipped.
                var comp = componentFramework.GetComponent(trigger.Component) as ITriggerComponent;
                if (comp != null)
                {
                    bool found = false;
                    Logger.Info(TriggerComponentFoundMessage, comp);
                    foreach (IAnalyzerTrigger obj in comp.GetTriggers(Container))
                    {
                        if (obj == null)
                        {
                            Logger.Error("Analyzer component {0} did return a null !", comp);
                            continue;
                        }

                        // Names are compared exactly and case-sensitively. Every match is built up
                        // and passed on, so duplicate names from one component are all added.
                        if (obj.Name.Equals(trigger.Name))
                        {
                            // BuildUp injects dependencies into the existing instance because the
                            // component created it, not the container.
                            Container.BuildUp(obj);
                            loadedCallback(obj);
                            Logger.Info(AddedTriggerMessage, obj.Name);
                            found = true;
                        }
                    }

                    // Logged when the component loaded but none of its triggers carried the
                    // configured name.
                    if (!found)
                    {
                        Logger.Error("The configured trigger {0} could not be loaded!", trigger);
                    }
                }
                else
                {
                    Logger.Error(ComponentNotFoundMessage, trigger.Component, trigger.Name);
                }
            }
            catch (Exception e)
            {
                // An exception from the component lookup, GetTriggers or the callback ends loading
                // for this entry only. The next configuration entry still loads.
                Logger.Error("Loading error: {0}", e.Message);
            }
        }
    }
}
