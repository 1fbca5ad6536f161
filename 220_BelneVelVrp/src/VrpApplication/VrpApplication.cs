using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Startup;
using BelneVel.Common.Tracing;
using BelneVel.Common.XmlResources.RuntimeClient;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.MainWindow;
using BelneVel.Vrp.Tracing;
using Application = System.Windows.Application;

namespace BelneVel.Vrp.VrpApplication
{
    /// <summary>
    /// WPF application that allows one running copy per session, copies its settings files, starts
    /// the Syritia component framework and shows the main window. Main is the only place that creates
    /// the single instance held in theApplication.
    /// </summary>
    public class VrpApplication : Application
    {
        
        private static Mutex singleInstanceMutex;
        /// <summary>
        /// Set when the type is initialised, before Main runs, so the logged startup and total
        /// runtimes include everything that happens in Main.
        /// </summary>
        private static DateTime beginStartup = DateTime.Now;

        private static PrettyTraceSource trace;

        private static ExceptionHandling exceptionHandling;

        private static VrpApplication theApplication;

        /// <summary>
        /// Holds an instance of the <see cref="SyritiaComponentFramework"/> required to use the framework 
        /// as we do not use .net configuration files in this application.
        /// </summary>
        private SyritiaComponentFramework componentFramework;
        private ISyritiaConfigurationService configurationService;
        private MainFrameWindow mainFrameWindow;

        /// <summary>
        /// The central view manager used by the application.
        /// </summary>
        private IViewManager viewManager;

        /// <summary>
        /// The application configuration file path required to use the SYRITIA framework 
        /// as we do not use .net configuration files in this application.
        /// </summary>
        private string applicationConfigFilePath;

        /// <summary>
        /// The user configuration file path required to use the SYRITIA framework and application settings store
        /// as we do not use .net configuration files in this application.
        /// </summary>
        private string userConfigFilePath;


        [STAThread]
        public static int Main()
        {
            //Single instance guard
            bool isFirstInstance;
            // The Local\ prefix limits the guard to the current session. The mutex is requested as
            // initially owned, so the first copy holds it until the finally block releases it.
            singleInstanceMutex = new Mutex(true, @"Local\BelneVel.VirtualRemotePendant", out isFirstInstance);
            if (!isFirstInstance)
            {
                // Exit code 1 means another copy is running. This return comes before the try, so
                // the finally block never releases a mutex this process does not own.
                return 1;
            }
            try
            {
                try
                {
                    trace = TraceSourceFactory.GetSource(PredefinedTraceSource.Application);
                    // this requires tracer already made:
                    exceptionHandling = new ExceptionHandling();

                    //Setup core assemblies to route trace output to the Application trace
                    System.Diagnostics.Trace.Listeners.Clear();
                    // Clearing the listeners first means Trace output goes only to the Core source
                    // and no longer reaches the default listener.
                    System.Diagnostics.Trace.Listeners.Add(new RoutingTraceListener(TraceSourceFactory.GetSource(PredefinedTraceSource.Core)));

                    theApplication = new VrpApplication();
                    // Note: this is necessary to shut down the application cleanly when the
                    // main window gets closed, but we can do our own cleanup
                    theApplication.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                    exceptionHandling.AnnounceApplicationInstance(theApplication);
                    theApplication.StartupSequence();
                }
                catch (Exception e)
                {
                    // exceptionHandling is still null if getting the trace source or constructing
                    // ExceptionHandling threw, so the static dialog is used instead.
                    if (exceptionHandling != null)
                        exceptionHandling.HandleException(e, false);
                    else
                        ExceptionHandling.ShowExceptionDialog(e, false);

                    if (trace != null)
                    trace.WriteLine("Exception during initialization invoked shutdown.");
                    // Exit code 2 means startup failed. This includes a missing settings file and
                    // a failed File.Copy in PrepareEnvironment.
                    return 2;
                }

                try
                {
                    // MainWindow is the MainFrameWindow, the first window created after the
                    // application object. Because shutdown is explicit, Run blocks until Shutdown
                    // is called, and OnExit has already run when it returns.
                    theApplication.Run(theApplication.MainWindow);
                    // Runs only after a normal return from Run. Exit code 3 covers exceptions
                    // thrown here or from inside the message loop.
                    RuntimeClient.Exit();
                    CultureSwitch.AssertNoMoreCultureChangedListeners(false);
                }
                catch (Exception e)
                {
                    exceptionHandling.HandleException(e, false);
                    return 3;
                }
            }
            finally
            {
                // release single instance mutex
                if (singleInstanceMutex != null)
                {
                    // Reached on every path after the outer try starts, including the returns with
                    // codes 2 and 3. It runs on the same thread that took ownership of the mutex.
                    singleInstanceMutex.ReleaseMutex();
                    singleInstanceMutex = null;
                }
                if (trace != null)
                    trace.WriteLine(TraceEventType.Information,
                        "VirtualRemotePendant shut down, total runtime was {0}.",
                        DateTime.Now.Subtract(beginStartup));
            }
            // Done
            return 0;
        }

        internal string ApplicationConfigFilePath
        {
            get { return this.applicationConfigFilePath; }
            private set { this.applicationConfigFilePath = value; }
        }
        
        internal string UserConfigFilePath
        {
            get { return this.userConfigFilePath; }
            private set { this.userConfigFilePath = value; }
        }

        private delegate void ComponentAction(ComponentReferenceConfiguration configuration);

        /// <summary>
        /// Queued once at ApplicationIdle priority after the window is shown, so the window renders
        /// before the device selection view opens. Throws if the repository service is missing.
        /// </summary>
        private void OnApplicationFirstIdle()
        {

            trace.WriteLine(TraceEventType.Information,
                "VirtualRemotePendant is idle after {0}.",
                DateTime.Now.Subtract(beginStartup));

            // No known device on startup => ask for device
            IDeviceRepository deviceRepository = (IDeviceRepository)componentFramework.GetService(typeof(IDeviceRepository));
            if (deviceRepository == null)
                throw new ServiceNotFoundException(typeof(IDeviceRepository).Name);
            var deviceList = new List<DeviceEntryBase>(deviceRepository.Devices);
            if (deviceList.Count == 0)
            {
                ViewManager.OpenView("DeviceSelection");
            }
        }

        /// <summary>
        /// Resolved on first use and then cached. Needs an initialised componentFramework, so it
        /// must not be used before Init or after OnExit.
        /// </summary>
        public IViewManager ViewManager
        {
            get
            {
                if (this.viewManager != null)
                    return this.viewManager;

                this.viewManager = (IViewManager)componentFramework.GetService(typeof(IViewManager));
                if (this.viewManager == null)
                    throw new ServiceNotFoundException(typeof(IViewManager).Name);

                return this.viewManager;
            }
        }

        /// <summary>
        /// The framework is disposed and released even if CanTerminate returns false or Terminate
        /// throws. In that case the failure is only traced.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            if (componentFramework != null)
            {
                bool terminated = false;
                try
                {
                    if (this.componentFramework.CanTerminate() == true)
                    {
                        this.componentFramework.Terminate();
                        terminated = true;
                    }
                }
                catch (Exception exp)
                {
                    exceptionHandling.HandleException(exp, false);
                }
                finally
                {
                    if(!terminated)
                        trace.WriteLine(TraceEventType.Error, "Application_Exit: Cannot terminate AF Component Framework");
                    this.componentFramework.Dispose();
                    this.componentFramework = null;
                }
            }

            this.mainFrameWindow = null;
            this.viewManager = null;
            
            base.OnExit(e);
        }

        /// <summary>
        /// Performs the application initialization sequence in the correct order and starts the application.
        /// </summary>
        private void StartupSequence()
        {
            // Must run first, because it sets the settings file paths that are checked and passed
            // to the framework below.
            PrepareEnvironment();
            trace.WriteLine(
                "VirtualRemotePendant starting at {0} UTC, Version=\"{1}\"",
                
                beginStartup.ToUniversalTime()
                    .ToString(LogFileTraceListener.DateTimeFormatString, CultureInfo.InvariantCulture),
                "V1.2.2_Build78");

            // WPF's own trace sources are wired up only when the Diagnostics switch is not Off.
            bool wpfTraceEnabled = TraceSourceFactory.GetSource(PredefinedTraceSource.Diagnostics).Switch.Level != SourceLevels.Off;
            
            if(wpfTraceEnabled)
                EnableWPFTracing();

            // IMPORTANT: this must be done before any Window is created
            this.Resources = (ResourceDictionary)Application.LoadComponent(new System.Uri("VirtualRemotePendant;Component/Resources/DefaultTheme.xaml", System.UriKind.Relative));
            // The accent entries are merged into the theme dictionary. A key that already exists
            // there makes Add throw, which aborts startup.
            foreach (DictionaryEntry entry in (System.Windows.ResourceDictionary)Application.LoadComponent(new System.Uri("VirtualRemotePendant;Component/Resources/Accents/Blue.xaml", System.UriKind.Relative)))
            {
                this.Resources.Add(entry.Key, entry.Value);
            }

            // Created after the resources are assigned so the window resolves the theme and accent
            // styles.
            mainFrameWindow = new MainFrameWindow();

            // Check configuration file availability / log a message and wait for dot net framework handling
            if (!System.IO.File.Exists(theApplication.UserConfigFilePath))
                throw new System.IO.FileNotFoundException(
                    "The application user configuration file is missing!",
                    theApplication.UserConfigFilePath);

            // Check application configuration file availability / log a message and wait for dot net framework handling
            if (!System.IO.File.Exists(theApplication.ApplicationConfigFilePath))
                throw new System.IO.FileNotFoundException(
                    "The application configuration file is missing!",
                    theApplication.ApplicationConfigFilePath);

            // Create, register and initialize the Syritia component framework
            componentFramework = new SyritiaComponentFramework(
                theApplication.ApplicationConfigFilePath,
                theApplication.UserConfigFilePath);

            exceptionHandling.AnnounceComponentFramework(componentFramework);
            // Init must succeed before the startup actions run, because ConfigurationService and
            // GetComponent depend on the framework.
            componentFramework.Init();

            if (exceptionHandling.ShutdownInvoked)
            {
                trace.WriteLine("Shutdown after failed AF Initialization.");
                return;
            }

            // Runs in configuration order. If an exception is thrown, the entries before it have
            // already executed.
            ForAllComponentConfigurationsDo(DoStartupAction);

            // check if a configuration file entry failure caused a shutdown
            if (exceptionHandling.ShutdownInvoked)
            {
                trace.WriteLine("Shutdown after failed startup actions.");
                return;
            }

            this.mainFrameWindow.Show();
            // Register for application idle event when the first ui event (render) has been done.
            mainFrameWindow.Dispatcher?.BeginInvoke(new Action(OnApplicationFirstIdle), DispatcherPriority.ApplicationIdle);

        }

        /// <summary>
        /// Performs startup action if any. Startup actions are indicated by the
        /// <see cref="IHasStartupAction"/> marker interface
        /// </summary>
        /// <param name="configuration"></param>
        private void DoStartupAction(ComponentReferenceConfiguration configuration)
        {
            // Load-on-demand components are left out of startup actions.
            if (configuration.LoadOnDemand)
                return;

            // Components that do not implement IHasStartupAction are ignored.
            IHasStartupAction startupAction = this.componentFramework.GetComponent(configuration.Name) as IHasStartupAction;
            if (startupAction != null)
                startupAction.StartupAction();
        }

        /// <summary>
        /// Performs the given <see cref="ComponentAction"/> for each component entry of the 
        /// <see cref="SyritiaComponentFramework"/> configuration.
        /// </summary>
        /// <param name="action">The action to perform on each entry.</param>
        private void ForAllComponentConfigurationsDo(ComponentAction action)
        {
            // Null when the entry is missing or is not an array of
            // ComponentReferenceConfiguration. A single null element aborts the whole loop.
            var configurations =
                ConfigurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Components") as
                    ComponentReferenceConfiguration[];

            if (configurations == null)
                throw new InvalidConfigFileException(string.Format(CultureInfo.InvariantCulture,
                    "\"{0}\" is missing or invalid!", "Syritia.SyritiaComponentFramework.Components"));

            foreach (ComponentReferenceConfiguration configuration in configurations)
            {
                if (configuration == null)
                    throw new InvalidConfigFileException(string.Format(CultureInfo.InvariantCulture,
                        "\"{0}\" has invalid elements!", "Syritia.SyritiaComponentFramework.Components"));

                action(configuration);
            }
        }

        /// <summary>
        /// All listed WPF sources share the Diagnostics switch and one routing listener. Any
        /// listeners they had before are removed.
        /// </summary>
        private static void EnableWPFTracing()
        {
            var sources = new[]
            {
                PresentationTraceSources.AnimationSource,
                PresentationTraceSources.DataBindingSource,
                PresentationTraceSources.DependencyPropertySource,
                PresentationTraceSources.DocumentsSource,
                PresentationTraceSources.FreezableSource,
                PresentationTraceSources.HwndHostSource,
                PresentationTraceSources.MarkupSource,
                PresentationTraceSources.NameScopeSource,
                PresentationTraceSources.ResourceDictionarySource,
                PresentationTraceSources.RoutedEventSource
            };

            PrettyTraceSource diagnostics = TraceSourceFactory.GetSource(PredefinedTraceSource.Diagnostics);
            var routingTraceListener = new RoutingTraceListener(diagnostics);
            foreach (TraceSource source in sources)
            {
                source.Switch = diagnostics.Switch;
                source.Listeners.Clear();
                source.Listeners.Add(routingTraceListener);
            }

            trace.WriteLine(TraceEventType.Verbose,
                "WPF tracing enabled with level \"{0}\".", diagnostics.Switch.Level);
        }

        /// <summary>
        /// Overwrites an existing file at filePath with a minimal UTF-8 XML configuration.
        /// </summary>
        private static void CreateEmptyConfigurationFile(string filePath)
        {
            using (var writer = new System.IO.StreamWriter(filePath, false, System.Text.Encoding.UTF8))
            {
                writer.WriteLine(@"<?xml version=""1.0""?>");
                writer.WriteLine(@"<configuration />");
            }
            trace.WriteLine(@"Empty configuration file ""{0}"" created.", filePath);
        }

        /// <summary>
        /// Resolved from the framework on first use and cached. Throws if the service is not
        /// registered.
        /// </summary>
        private ISyritiaConfigurationService ConfigurationService
        {
            get
            {
                if (this.configurationService != null)
                    return this.configurationService;

                this.configurationService =
                    this.componentFramework.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
                if (this.configurationService == null)
                    throw new ServiceNotFoundException(typeof(ISyritiaConfigurationService).Name);

                return this.configurationService;
            }
        }

        /// <summary>
        /// The application config is overwritten from the copy in the current directory on every
        /// start. The user config is copied only when it is absent, so the user's changes survive
        /// restarts. Both source paths are resolved against the current directory, and a missing
        /// source makes File.Copy throw.
        /// </summary>
        private void PrepareEnvironment()
        {
            //General outputs
            string dotNetPath =
                Path.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.ApplicationData), "LANDALIA\\VRP");
            if (!Directory.Exists(dotNetPath))
            {
                Directory.CreateDirectory(dotNetPath);
            }

            theApplication.ApplicationConfigFilePath = Path.Combine(dotNetPath, "VirtualRemotePendant.exe.config");
            theApplication.UserConfigFilePath = Path.Combine(dotNetPath, "VirtualRemotePendant.User.config");

            File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "VirtualRemotePendant.exe.config"),
                theApplication.ApplicationConfigFilePath, true);

            if (!File.Exists(theApplication.UserConfigFilePath))
            {
                File.Copy(Path.Combine(Directory.GetCurrentDirectory(), "User\\VirtualRemotePendant.User.config"),
                    theApplication.UserConfigFilePath, true);
            }
        }
    }
}
