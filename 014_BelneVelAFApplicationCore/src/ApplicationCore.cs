/*
 * Starts a desktop application and runs it to its end. Run parses the command line and can wait
 * for another process. It uses a named mutex and a pipe service to keep to one instance, prepares
 * the option profile, the extension manager and the config files, builds the component framework
 * and loads a WPF or WinForms main window by reflection. It then runs the window's message loop
 * and cleans up in a finally block. The steps share the mutex, the WPF Application, the extension
 * manager, the copy flag and the exception handling given to Run. ExitCode and ServiceProvider are
 * only usable after Run has set them.
 */
using Syritia.Components;
using Syritia.Internal.Components;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.ExtensionHandling;
using BelneVel.AFApplicationCore.MainWindows;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.AFApplicationCore.Properties;
using BelneVel.AFApplicationCore.SingleInstanceHandling;
using BelneVel.AFApplicationCore.SplashScreenHandling;
using BelneVel.AFApplicationCore.TraceListeners;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.FeatureFlags;
using BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Logging.TraceListeners;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using WinFormsApplication = System.Windows.Forms.Application;
using WinFormsForm = System.Windows.Forms.Form;
using WinFormsMessageBox = System.Windows.Forms.MessageBox;
using ICommandLineArguments = BelneVel.AFApplicationCore.Contracts.ICommandLineArguments;
using SplashScreen = BelneVel.AFApplicationCore.SplashScreenHandling.SplashScreen;
using TextWriterTraceListener = System.Diagnostics.TextWriterTraceListener;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Application core for an Syritia-Application.
    /// </summary>
    public class ApplicationCore : IDisposable
    {
        /// <summary>
        /// Name of the per-user registry value that ResetConfiguration reads: a value of 1 requests
        /// deletion of the user data folders, and the value is then set to 2.
        /// </summary>
        internal const string ResetConfigurationName = "ResetConfiguration";

        /// <summary>
        /// Used only by InitializeArguments to map the raw arguments onto ApplicationCoreArguments.
        /// </summary>
        internal readonly CommandLineParser CommandLineParser;
        /// <summary>
        /// Passed to CommandLineParser.Map as its case-sensitivity argument.
        /// </summary>
        private const bool UseCaseSensitiveInCommandLineParser = false;

        /// <summary>
        /// Receives only the bare prefix text of each TraceEvent call, always with event id 0,
        /// while the General source gets the full formatted line.
        /// </summary>
        private readonly TraceSource startupProgressTraceSource = new TraceSource("StartupProgress");
        /// <summary>
        /// Taken when the core is constructed; TraceEvent reports every elapsed "Running time"
        /// relative to this moment.
        /// </summary>
        private readonly DateTime startUpTime = DateTime.Now;
        private readonly TraceSource traceSource = new TraceSource("General");
        private readonly ApplicationConfiguration configuration;
        private readonly string mutexName;
        private readonly string singleInstanceServiceAddress;
        /// <summary>
        /// Set by CopyConfigFiles; CheckForSetupOnlyMode forces a copy only while this is still
        /// false.
        /// </summary>
        private bool configFilesCopied;
        /// <summary>
        /// Assigned at the start of Run; until then ExitCode, the WPF dispatcher handler and
        /// InitComponentFramework cannot use it.
        /// </summary>
        private IExceptionHandling exceptionHandling;
        private ExtensionManagerImpl extensionManager;
        /// <summary>
        /// Created in TryEnsureSingleInstance and held for the whole run; FreeMutex closes it and
        /// Dispose disposes it.
        /// </summary>
        private Mutex mutex;
        /// <summary>
        /// Set by LoadWpfResources and cleared by CloseWpfApplication after an explicit shutdown.
        /// </summary>
        private Application wpfApplication;

        /// <summary>
        /// Belnevel.AFApplicationCore.ApplicationCore Constructor.
        /// </summary>
        /// <param name="configuration">ApplicationConfiguration object.</param>
        public ApplicationCore(ApplicationConfiguration configuration)
        {
            this.configuration = configuration;
            this.CommandLineParser = new CommandLineParser();     
            // The "Global\" prefix puts the mutex in the machine-wide kernel namespace, so
            // instances in other user sessions see the same mutex.
            this.mutexName = "Global\\" + TheApplication.ProductName;
            this.singleInstanceServiceAddress = string.IsNullOrEmpty(configuration.SingleInstanceServiceAddress) ? "net.pipe://localhost/" +
                                                TheApplication.ProductName + "SingleInstance" : configuration.SingleInstanceServiceAddress;

            // Writes a default handler into the caller's configuration object, so Run can use
            // ConfigurationFileHandling without null checks.
            if (configuration.ConfigurationFileHandling == null)
            {
                configuration.ConfigurationFileHandling = new ConfigurationHandling();
            }
        }

        /// <summary>
        /// Gets the syritia Component Framework (necessary for bootstrapping).
        /// </summary>
        public SyritiaComponentFramework ComponentFramework
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the program exit code.
        /// </summary>
        public ApplicationExitCode ExitCode
        {
            get
            {
                // Reads the handler stored by Run, so this must not be read before Run has been
                // called.
                return exceptionHandling.ExitCode;
            }
        }

        /// <summary>
        /// Gets the Service Provider.
        /// </summary>
        protected IServiceProvider ServiceProvider
        {
            get
            {
                // The component framework is created during Run; before that this returns null.
                return ComponentFramework;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the mutex and the component framework.
        /// </summary>
        /// <param name="disposing">True, if called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Both members are null-checked, so Dispose works before Run, after an early return,
            // or after FreeMutex has cleared the mutex.
            mutex?.Dispose();
            ComponentFramework?.Dispose();
        }

        /// <summary>
        /// Closes WPF application and frees mutex.
        /// </summary>
        public void CleanUp()
        {
            // With an external message loop the host owns the application lifetime, so the WPF
            // shutdown, mutex release and temp cleanup are all skipped.
            if (!configuration.ExternalMessageLoop)
            {
                CloseWpfApplication();
                FreeMutex();
                CleanTemp();
            }
        }

        /// <summary>
        /// Starts the Landalia-AF-application.
        /// </summary>
        /// <param name="args">Application start arguments.</param>
        public void Run(string[] args)
        {
            // Uses dialog-based exception handling by default.
            this.Run(args, new DialogExceptionHandling(new TheApplication()));
        }

        /// <summary>
        /// Starts the Landalia-AF-application.
        /// </summary>
        /// <param name="args">Application start arguments.</param>
        /// <param name="applicationExceptionHandling">Specific exception handling.</param>
        public void Run(string[] args, IExceptionHandling applicationExceptionHandling)
        {
            // Stored before parsing so ExitCode and later handlers see the same handling object
            // even when startup ends early.
            exceptionHandling = applicationExceptionHandling;
            ICommandLineArguments commandLineArguments = InitializeArguments(args, applicationExceptionHandling);
            // Null means parsing failed; InitializeArguments has already shown the error, cleaned
            // up and set exit code 1. The parse runs outside the try block, so no second CleanUp
            // happens.
            if (commandLineArguments == null)
            {
                return;
            }

            try
            {
                // Waits for the given process, if any, to end before the mutex is taken, giving it
                // up to 60 seconds.
                WaitForSpecifiedProcess(commandLineArguments.WaitForProcessId);
                // ApplicationPaths must be initialized here because CleanTemp, reached from the
                // finally block even on early returns, reads ApplicationPaths.TempPath.
                InitTemporaryApplicationPathService();
                // Reports mode only opens the user data folder and returns before the mutex is
                // taken or any configuration is touched.
                if (commandLineArguments.ShowReports)
                {
                    ShowReports();
                    return;
                }

                // True means this process must stop because another instance exists and
                // multi-instance use is not allowed.
                if (TryEnsureSingleInstance())
                {
                    return;
                }

                // Only logs other running copies that come from a different executable path; it
                // never stops the startup.
                CheckForOtherRunningProcesses();
                // The log file is that of the first flat-file listener on the General source, or
                // empty when there is none.
                TheApplication.ApplicationLogFile =
                    GetFileNameFromTraceListener(traceSource.Listeners.OfType<FlatFileTraceListener>().FirstOrDefault());
                // From here on, relative paths resolve against the application startup folder.
                Directory.SetCurrentDirectory(TheApplication.ApplicationStartupPath);
                // Adding ActivityTracing lets the Start and Stop events written by TraceEvent pass
                // the switch.
                traceSource.Switch.Level |= SourceLevels.ActivityTracing;
                DumpVersionInfo();
                this.TraceEvent(TraceEventType.Start, null);

                // Runs once before the configuration is read and once more after the main window
                // closes, so a reset requested during the session takes effect on exit.
                ResetConfiguration();

                string userConfigFilePath = configuration.ConfigurationFileHandling.UserConfigFile;
                // The profile is chosen before config files are copied; FinishProfileSelection is
                // only called once the component framework is up.
                OptionProfileSelection optionProfileSelection = SelectOptionProfile(commandLineArguments);
               
                // Read from the user config before CopyConfigFiles and OverrideUserConfigSettings
                // can change that file.
                InitializeLastStartupPath(userConfigFilePath);

                // The extension manager uses the user config file's folder as its configuration
                // directory.
                extensionManager = new ExtensionManagerImpl(null, new TheApplication(), Path.GetDirectoryName(userConfigFilePath), TheApplication.ConfigFileNamesPattern, TheApplication.OptionPackagesPath, TheApplication.ProductName);
                AFCoreComponent.ExtensionManager = this.extensionManager;

                // This must follow the extension manager's creation, because CopyConfigFiles reads
                // extensionManager.ExtensionFolders.
                CopyConfigFiles(forceCopy: false);

                ImportOldUserConfig(commandLineArguments);

                // The user config is edited on disk before the component framework loads it below.
                OverrideUserConfigSettings(userConfigFilePath);

                ShowSplashScreen(commandLineArguments);
                string configFile
                    = Path.Combine(
                        configuration.ConfigurationFileHandling.ConfigFilesLocation,
                        configuration.ConfigurationFileHandling.ConfigFileName);
                // With a hidden main window the framework is marked non-interactive.
                ComponentFramework = new SyritiaComponentFramework(configFile, userConfigFilePath)
                {
                    UserInteractive = !configuration.HideMainWindow,
                };
                // The exception handling is given the core only now, once ComponentFramework
                // exists.
                applicationExceptionHandling.AnnounceApplicationCore(this);

                // In setup mode the config files are merged and Run returns before any UI is
                // created.
                if (CheckForSetupOnlyMode(commandLineArguments.Setup))
                {
                    return;
                }

                // The main window is built before the component framework is initialized; its
                // Loaded handler hides the splash screen.
                IApplicationMainWindow mainWindow = LoadApplicationMainWindow();

                TheApplication.AnnounceComponentFramework(ComponentFramework);
                // InitComponentFramework retries at most once, with a forced config copy, on
                // configuration errors.
                InitComponentFramework(forceCopyConfigFiles: false);
                TraceEvent(TraceEventType.Stop, "ComponentFramework is up");
                optionProfileSelection.FinishProfileSelection();
                
                if (applicationExceptionHandling.ShutDownRequested)
                {
                    // ShutDown maybe triggered from IInitializable implementation (eg. 1. backup failed)
                    return;
                }

                // Marks initialization done, so failures from here on are handled as runtime
                // errors rather than startup errors.
                applicationExceptionHandling.InitCompleted = true;
                // If the window cannot yet supply a synchronizing object, or the message log
                // service is missing, the listener is set up again when the window has loaded.
                this.InitializeAfTraceListener(mainWindow.GetSynchronizeInvoke());
                if (AFOutputTraceListener.SynchronizeInvoke == null || AFOutputTraceListener.MessageLogs == null)
                {
                    mainWindow.Loaded += (s, e) =>
                    {
                        this.InitializeAfTraceListener(((IApplicationMainWindow)s).GetSynchronizeInvoke());
                    };
                }

                // Closing the main window flags shutdown on the exception handling.
                mainWindow.Closed += (s1, e1) =>
                {
                    applicationExceptionHandling.ShutDownRequested = true;
                };

                // The single-instance service is only started when just one instance is allowed.
                if (!configuration.IsMultiInstanceAllowed)
                {
                    this.PrepareSingleInstanceService(args);
                }

                // OnApplicationIdle unsubscribes itself, so "Ready" is logged once, at the first
                // idle of the message loop.
                WinFormsApplication.Idle += OnApplicationIdle;

                TraceEvent(TraceEventType.Start, "Initialize UIFramework");
                WriteFeatureFlagsToMessageLog();
                OnInitialized();
                
                // Blocks until the window's message loop ends; with an external message loop it
                // returns at once and the steps below run immediately.
                RunMainWindow(mainWindow);
                SingleInstance.CloseServiceHost();
                TraceEvent(TraceEventType.Stop, null);
                ResetConfiguration();
            }
            catch (Exception ex)
            {
                // Any startup or runtime exception ends here. The exit code becomes -1 only if
                // nothing has set a non-zero code before.
                DialogExceptionHandling.TraceException(ex, "Main");
                TraceEvent(TraceEventType.Stop, null);
                if (Environment.ExitCode == 0)
                {
                    Environment.ExitCode = -1;
                }
            }
            finally
            {
                // Runs for normal exits, early returns and exceptions alike.
                CleanUp();
            }
        }

        /// <summary>
        /// Old user configuration is imported only in setup mode.
        /// </summary>
        private void ImportOldUserConfig(ICommandLineArguments commandLineArguments)
        {
            if (commandLineArguments.Setup)
            {
                var configImporter = new ConfigImporter(TheApplication.UserAppDataPath, this.traceSource);
                configImporter.ImportOldConfig();
            }
        }

        /// <summary>
        /// The splash screen is skipped when the main window is hidden or the command line asks for
        /// no splash screen.
        /// </summary>
        private void ShowSplashScreen(ICommandLineArguments commandLineArguments)
        {
            if (!configuration.HideMainWindow && !commandLineArguments.NoSplashScreen)
            {
                SplashScreen.ShowSplashScreen();
            }
        }

        /// <summary>
        /// Visual styles are enabled and WPF resources are merged before the window is created, so
        /// both are in place when its controls load. WPF dispatcher exceptions are routed to the
        /// stored exception handling.
        /// </summary>
        private IApplicationMainWindow LoadApplicationMainWindow()
        {
            WinFormsApplication.EnableVisualStyles();
            LoadWpfResources();
            if (wpfApplication != null)
            {
                wpfApplication.DispatcherUnhandledException += (s, e) =>
                {
                    exceptionHandling.HandleDispatcherException(e);
                };
            }

            IApplicationMainWindow mainWindow = InitializeMainWindow();
            mainWindow.Loaded += (s1, e1) =>
            {
                SplashScreen.HideSplashScreen(false);
            };
            mainWindow.Configure(configuration);
            TheApplication.AnnounceMainWindow(mainWindow);

            return mainWindow;
        }

        /// <summary>
        /// Initializes ui via the configured Type and handles the specific calls via
        /// inheriting classes.
        /// </summary>
        /// <returns>The initialized main window.</returns>
        protected virtual IApplicationMainWindow InitializeMainWindow()
        {
            // Type.GetType returns null for an unknown or unloadable type name, which is reported
            // to the user instead of throwing.
            Type mainWindowType = Type.GetType(configuration.UiFrameworkImplType);

            if (mainWindowType == null)
            {
                WinFormsMessageBox.Show(Resources.ErrorUIComponentNotFound, TheApplication.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                traceSource.TraceInformation("Could not load type \"{0}\"", configuration.UiFrameworkImplType);
                TraceEvent(TraceEventType.Stop, null);
                return null;
            }

            // The configured public static method is called with no arguments, and its result
            // decides which wrapper is used.
            object mainWindow = mainWindowType.GetMethod(configuration.MainWindowConstructor, BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            // A WPF Window is wrapped in WpfMainWindow, a WinForms Form in WindowsFormsMainWindow;
            // any other result shows the error box and returns null.
            if (mainWindow is Window window)
            {
                return new WpfMainWindow(window);
            }

            if (!(mainWindow is WinFormsForm form))
            {
                WinFormsMessageBox.Show(Resources.ErrorUIComponentNotFound, TheApplication.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                traceSource.TraceInformation("Could not call \"GetMainForm\" method on type \"{0}\"", mainWindowType.FullName);
                TraceEvent(TraceEventType.Stop, null);
                return null;
            }

            return new WindowsFormsMainWindow(form);
        }

        /// <summary>
        /// Called, when the Application Core has finished it's initialization.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }

        /// <summary>
        /// Overrides specific user configuration values.
        /// </summary>
        /// <param name="userConfigFilePath">Configuration path.</param>
        protected virtual void OverrideUserConfigSettings(string userConfigFilePath)
        {
            // Without a user config file there is nothing to override.
            if (!File.Exists(userConfigFilePath))
            {
                return;
            }

            try
            {
                // PreserveWhitespace keeps the file's existing layout when it is saved back.
                var userConfig = XDocument.Load(userConfigFilePath, LoadOptions.PreserveWhitespace);

                // Takes the first ObjectStoreUI element found anywhere, the root included.
                XElement objectStoreUiElement = userConfig.Root?.DescendantsAndSelf("ObjectStoreUI").FirstOrDefault();
                if (objectStoreUiElement == null)
                {
                    return;
                }

                // The file is only saved when this check passes and the attribute has been set to
                // false.
                if (objectStoreUiElement.GetAttributeValue("HandleMissingCatalogEvent", true))
                {
                    // Es soll das Consume beim Missing Catalog deaktiviert werden, sonst
                    // bleibt das HasChanges vermutlich in einigen Kontrollen stehen.
                    objectStoreUiElement.SetAttributeValue("HandleMissingCatalogEvent", false);

                    userConfig.Save(userConfigFilePath, SaveOptions.None);
                }
            }
            catch (Exception ex)
            {
                // A failed override is logged and startup goes on with the file unchanged.
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Shows the dropdown for profile selection, if an optionProfile folder exists
        /// and sets selected profile options folder into OptionProfileSelector.
        /// <para>The profile parameter is optional, the profile can be given in args.
        /// The selected profile name is stored in the local options.config.</para>
        /// <para>Returns the profile selection state.</para>
        /// </summary>
        protected virtual OptionProfileSelection SelectOptionProfile(ICommandLineArguments arguments)
        {
            // Without option profiles, an empty selection is returned and nothing is saved later.
            if (configuration.UseOptionProfiles)
            {
                IOptionProfileSelector optionProfileSelector = GetOptionProfileSelector();
                bool saveConfiguredProfile = SetOptionProfile(optionProfileSelector, arguments.OptionProfile);

                return new OptionProfileSelection
                {
                    OptionProfileSelector = optionProfileSelector,
                    SaveConfiguredProfile = saveConfiguredProfile,
                };
            }

            return new OptionProfileSelection();
        }

        /// <summary>
        /// Creates the option profile selector for the user configuration file.
        /// </summary>
        /// <returns>The option profile selector.</returns>
        protected IOptionProfileSelector GetOptionProfileSelector()
        {
            // The selector works on the user config file from the configuration's file handling.
            return OptionProfileSelector.CreateInstance(configuration.ConfigurationFileHandling.UserConfigFile);
        }

        /// <summary>
        /// Gets the features flags locally if possible.
        /// </summary>
        internal static bool IsFeatureActive(Enum feature)
        {
            // The global flag manager wins. Otherwise a local file
            // "<FullProductVersion>_AffTmp.xml" in ApplicationDataPath is read, and any error
            // while reading it, such as a missing file, counts as inactive.
            if (FeatureFlagManager.IsFeatureActive(feature))
            {
                return true;
            }

            string localFeatureFlagsPath = Path.Combine(
                TheApplication.ApplicationDataPath,
                string.Format("{0}_AffTmp.xml", TheApplication.FullProductVersion));
            try
            {
                var localFeatureFlags = XmlSerializerHelper.DeserializeFromFile<List<FeatureFlag>>(localFeatureFlagsPath);

                // Presence alone makes a flag active here: names are compared case-sensitively
                // with the enum's ToString, and IsActive is not consulted.
                return localFeatureFlags.Any(flag => flag.Name == feature.ToString());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A command-line name is matched case-insensitively, so "test" picks a profile named
        /// "Test". Without a name, the profile stored in the config is used, and if neither gives
        /// one the default profile is loaded. Returns true only for a named or configured profile,
        /// never for the default.
        /// </summary>
        internal bool SetOptionProfile(IOptionProfileSelector optionProfileSelector, string profileNameFromCommandLineArguments)
        {
            // Materialized once so the same list serves both the name lookup and the default
            // fallback.
            var optionProfiles = optionProfileSelector.GetProfiles().ToList();

            bool saveConfiguredProfile = false;
            OptionProfile optionProfile;
            if (!string.IsNullOrWhiteSpace(profileNameFromCommandLineArguments))
            {
                optionProfile = optionProfiles.FirstOrDefault(p => p.Name.Equals(profileNameFromCommandLineArguments, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                optionProfile = optionProfileSelector.GetProfileFromConfig();
            }

            if (optionProfile == null)
            {
                optionProfile = LoadDefaultProfile(optionProfileSelector, optionProfiles, profileNameFromCommandLineArguments);
            }
            else
            {
                traceSource.TraceInformation("Loading option profile \"" + optionProfile.Name + "\" from: " + optionProfile.Path);
                optionProfileSelector.SetProfile(optionProfile);
                saveConfiguredProfile = true;
            }

            // optionProfile is never null here, because LoadDefaultProfile throws unless exactly
            // one default exists.
            MessageLogger.WriteInfo("General", "OptionProfileLoaded", "BelneVel.AFApplicationCore.Properties.Resources", optionProfile.Name);
            return saveConfiguredProfile;
        }

        /// <summary>
        /// The event id is the numeric value of eventType. A Stop 2.5 seconds after construction
        /// logs a running time of "00:00:02.5000000".
        /// </summary>
        internal void TraceEvent(TraceEventType eventType, string prefixString)
        {
            string prefix = prefixString ?? string.Empty;
            this.traceSource.TraceEvent(eventType, (int)eventType, "******* " + prefix + " at {0}. Running time: {1} *******", DateTime.Now, DateTime.Now - this.startUpTime);
            this.startupProgressTraceSource.TraceEvent(eventType, 0, prefix);
        }

        /// <summary>
        /// Initializes the command line parser (porduct specific args).
        /// </summary>
        /// <param name="args">Arguments from command line.</param>
        /// <param name="applicationExceptionHandling">Exception handling</param>
        /// <returns>The parsed arguments, or null if the arguments could not be parsed.</returns>
        protected virtual ICommandLineArguments InitializeArguments(string[] args, IExceptionHandling applicationExceptionHandling)
        {
            // On any parse exception the error is traced, shown in a message box, CleanUp runs,
            // the exit code becomes 1 and null is returned.
            try
            {
#pragma warning disable 649
                return CommandLineParser.Map<ApplicationCoreArguments>(args, UseCaseSensitiveInCommandLineParser);
#pragma warning restore 649
            }
            catch (Exception ex)
            {
                TraceEvent(TraceEventType.Error, ex.ToString());
                WinFormsMessageBox.Show(null, "Command line parse error" + System.Environment.NewLine + ex.Message, TheApplication.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // This is the only cleanup on this path, since Run parses before its try/finally.
                this.CleanUp();
                Environment.ExitCode = 1;
                return null;
            }
        }

        /// <summary>
        /// Builds a path service from the executable's own configuration and passes it to the
        /// non-public static ApplicationPaths.Initialize via reflection.
        /// </summary>
        private static void InitTemporaryApplicationPathService()
        {
            var appConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var initializer = ApplicationPathService.Create(appConfig);
            typeof(ApplicationPaths).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { initializer });
        }

        /// <summary>
        /// The folder is created first, then passed to Process.Start, which opens it with the
        /// shell.
        /// </summary>
        private static void ShowReports()
        {
            if (!Directory.Exists(TheApplication.UserAppDataPath))
            {
                Directory.CreateDirectory(TheApplication.UserAppDataPath);
            }

            Process.Start(TheApplication.UserAppDataPath);
        }

        /// <summary>
        /// Waits at most 60000 ms, that is 60 seconds, and ignores whether the process actually
        /// exited.
        /// </summary>
        private static void WaitForSpecifiedProcess(int? processId)
        {
            if (!processId.HasValue)
            {
                return;
            }

            try
            {
                Process waitForProcess = Process.GetProcessById(processId.Value);
                waitForProcess.WaitForExit(60000);
            }
            catch (ArgumentException ex)
            {
                // GetProcessById throws ArgumentException when no process has that id, which is
                // logged and ignored.
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Active flag names are logged as one comma-separated entry, and only when the startup
        /// display flag is on and at least one flag is active.
        /// </summary>
        private static void WriteFeatureFlagsToMessageLog()
        {
            if (FeatureFlagManager.IsFeatureActive(CoreFeatureFlag.DisplayActiveFeatureFlagsOnStartup))
            {
                List<string> activeFlags
                    = FeatureFlagManager.GetAvailableFeatureFlags()
                    .Where(flag => flag.IsActive)
                    .Select(flag => flag.Name)
                    .ToList();
                if (activeFlags.Any())
                {
                    MessageLogger.WriteInfo("General", "ActiveFeatureFlags", "BelneVel.AFApplicationCore.Properties.Resources", string.Join(",", activeFlags));
                }
            }
        }

        /// <summary>
        /// Returns true in setup mode after ensuring the config files were copied and merging them,
        /// which tells Run to stop.
        /// </summary>
        private bool CheckForSetupOnlyMode(bool setup)
        {
            if (!setup)
            {
                return false;
            }

            if (!configFilesCopied)
            {
                CopyConfigFiles(forceCopy: true);
            }

            ComponentFramework.MergeConfigFiles();
            TraceEvent(TraceEventType.Stop, null);
            return true;
        }

        private void CleanTemp()
        {
            try
            {
                // es werden die per QuickStart und ClickOnce-Setup gestarteten Applikationen aufgeführt.
                // beim per Visual Studio gestarteten Applikationen funktioniert die Bestimmung des Temp-Ornder-Pfades allerdings nicht
                var tempDirectory = new DirectoryInfo(ApplicationPaths.TempPath);
                // Only a folder whose name matches the temp[n] pattern is deleted; failures are
                // logged, never thrown.
                if (tempDirectory.Exists && this.MatchesNamePattern(tempDirectory.Name))
                {
                    // Temp Ordner löschen
                    tempDirectory.Delete(true);
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Does nothing when there is no WPF application or the host runs its own message loop.
        /// </summary>
        private void CloseWpfApplication()
        {
            if (wpfApplication == null || configuration.ExternalMessageLoop)
            {
                return;
            }

            try
            {
                // Pairs with LoadWpfResources, which sets explicit shutdown when there is no
                // external message loop.
                if (wpfApplication.ShutdownMode == ShutdownMode.OnExplicitShutdown)
                {
                    wpfApplication.Shutdown();
                    wpfApplication = null;
                }
            }
            catch (Exception ex)
            {
                this.TraceEvent(TraceEventType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Copies default config files, including those from extension folders, to the config
        /// location; forceCopy makes the handler copy even when files already exist.
        /// </summary>
        private void CopyConfigFiles(bool forceCopy)
        {
            TraceEvent(TraceEventType.Start, "Check for config files copy to: " + configuration.ConfigurationFileHandling.ConfigFilesLocation);
            configuration.ConfigurationFileHandling.CopyConfigFiles(extensionManager.ExtensionFolders, forceCopy);
            configFilesCopied = true;
            TraceEvent(TraceEventType.Stop, null);
        }

        /// <summary>
        /// Raises the switch temporarily so the version dump is written even at a lower trace
        /// level, and always restores the previous level.
        /// </summary>
        private void DumpVersionInfo()
        {
            var currentSwitchLevel = traceSource.Switch.Level;
            traceSource.Switch.Level |= SourceLevels.Information;

            try
            {
                var dumpBuilder = new StringBuilder(Environment.NewLine);
                dumpBuilder.AppendFormat("Product:   {0} {1}", TheApplication.ProductName, TheApplication.ProductVersion);
                dumpBuilder.Append(Environment.NewLine);
                // The build time is formatted with the "F" full date and time pattern of the
                // German culture.
                dumpBuilder.AppendFormat("Version:   {0}{1}BuildTime: {2}{1}", "V8.0.0_Build5117", Environment.NewLine, DateTime.Parse("2025-02-12 07:29:44Z").ToString("F", CultureInfo.CreateSpecificCulture("de")));
                traceSource.TraceInformation(dumpBuilder.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                traceSource.Switch.Level = currentSwitchLevel;
            }
        }

        /// <summary>
        /// Errors while closing the mutex are traced and never thrown.
        /// </summary>
        private void FreeMutex()
        {
            try
            {
                if (mutex != null)
                {
                    mutex.Close();
                    mutex = null;
                }
            }
            catch (Exception ex)
            {
                this.TraceEvent(TraceEventType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns empty when there is no listener or its writer is not a StreamWriter, and null
        /// when the writer's stream is not a FileStream.
        /// </summary>
        private string GetFileNameFromTraceListener(TextWriterTraceListener flatFileTraceListener)
        {
            var streamWriter = flatFileTraceListener?.Writer as StreamWriter;
            if (streamWriter == null)
            {
                return string.Empty;
            }

            var fileStream = streamWriter.BaseStream as FileStream;

            return fileStream?.Name;
        }

        /// <summary>
        /// Recursion is bounded: a retry always passes forceCopyConfigFiles true, and a failure in
        /// that state throws instead of recursing again.
        /// </summary>
        private void InitComponentFramework(bool forceCopyConfigFiles)
        {
            if (forceCopyConfigFiles)
            {
                CopyConfigFiles(forceCopy: true);
            }

            try
            {
                ComponentFramework.Init();
                extensionManager.Init(ComponentFramework);
            }
            catch (ConfigurationErrorsException ex)
            {
                // A broken user config file is deleted and init is retried once with a forced
                // copy, which rebuilds it from the defaults.
                if (DialogExceptionHandling.IsUserConfigException(ex))
                {
                    // The faulty user config file reported in the exception is deleted so that the
                    // forced copy can recreate it.
                    DebugLogger.WriteError("File \"" + ex.Filename + "\" will be deleted.", 0);
                    File.Delete(ex.Filename);
                    if (forceCopyConfigFiles)
                    {
                        throw new GeneralSyritiaException("Startup not possible.", ex);
                    }

                    InitComponentFramework(forceCopyConfigFiles: true);
                }
                else
                {                       
                    if (forceCopyConfigFiles)
                    {
                        throw new GeneralSyritiaException("Startup not possible.", ex);
                    }

                    // Other configuration errors also get one retry with a forced copy;
                    // InitCompleted is set before that retry.
                    exceptionHandling.InitCompleted = true;
                    InitComponentFramework(forceCopyConfigFiles: true);
                }
            }
        }

        /// <summary>
        /// Must run after the component framework is initialized, since the message log service
        /// comes from it.
        /// </summary>
        private void InitializeAfTraceListener(ISynchronizeInvoke synchronizeInvoke)
        {
            AFOutputTraceListener.SynchronizeInvoke = synchronizeInvoke;
            AFOutputTraceListener.MessageLogs = ComponentFramework.GetService<IMessageLogs2>();
        }

        /// <summary>
        /// Reads LastStartupPath from an element nested directly inside the section element of the
        /// same name; any missing level, or a load error, leaves it null.
        /// </summary>
        private void InitializeLastStartupPath(string configFilePath)
        {
            if (!File.Exists(configFilePath))
            {
                TheApplication.LastStartupPath = null;
                return;
            }

            try
            {
                var doc = XDocument.Load(configFilePath, LoadOptions.PreserveWhitespace);
                TheApplication.LastStartupPath = doc.Root?.DescendantsAndSelf(StartupConfiguration.ConfigurationSectionName).FirstOrDefault()?.Element(StartupConfiguration.ConfigurationSectionName)?.Attribute("LastStartupPath")?.Value;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                TheApplication.LastStartupPath = null;
            }
        }

        /// <summary>
        /// Executable paths are compared case-insensitively, so only copies started from another
        /// path are logged; each process is checked in its own try block.
        /// </summary>
        private void CheckForOtherRunningProcesses()
        {
            var currentProcess = Process.GetCurrentProcess();
            var runningInstances = Process.GetProcessesByName(currentProcess.ProcessName)
                .Where(x => x.Id != currentProcess.Id); // don't report yourself

            foreach (var otherProcess in runningInstances)
            {
                try
                {
                    if (!string.Equals(
                        currentProcess.MainModule?.FileName,
                        otherProcess.MainModule?.FileName,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        traceSource.TraceInformation($"Found another running instance from: '{otherProcess.MainModule?.FileName}'.");
                    }
                }
                catch (Exception ex)
                {
                    this.TraceEvent(TraceEventType.Error, ex.ToString()); // (don't know why, we get access denied exceptions for nonadmin user when reading the MainModule, as can be seen in App Startup Timer Trace)
                }
            }
        }

        /// <summary>
        /// Single throws unless exactly one profile is marked default. The not-found warning is
        /// only written when a name was requested.
        /// </summary>
        private OptionProfile LoadDefaultProfile(IOptionProfileSelector optionProfileSelector, IEnumerable<OptionProfile> optionProfiles, string notFoundProfileName)
        {
            var optionProfile = optionProfiles.Single(op => op.IsDefault);
            if (!string.IsNullOrWhiteSpace(notFoundProfileName))
            {
                traceSource.TraceInformation(Resources.OptionProfileNotFound, notFoundProfileName, optionProfile.Path);
                MessageLogger.WriteWarning("General", "OptionProfileNotFound", "BelneVel.AFApplicationCore.Properties.Resources", notFoundProfileName, optionProfile.Path);
            }

            traceSource.TraceInformation("Loading default option profile from: " + optionProfile.Path);
            optionProfileSelector.SetProfile(optionProfile);
            return optionProfile;
        }

        /// <summary>
        /// Reuses an existing Application.Current, so a host that already has a WPF application
        /// keeps it; otherwise a new one is created.
        /// </summary>
        private void LoadWpfResources()
        {
            wpfApplication = Application.Current ?? new Application();
            if (!configuration.ExternalMessageLoop)
            {
                wpfApplication.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }

            if (configuration.WpfResourcesUri != null)
            {
                wpfApplication.Resources.MergedDictionaries.Add(Application.LoadComponent(configuration.WpfResourcesUri) as ResourceDictionary);
            }
        }

        /// <summary>
        /// Matches names like "temp[12]" or "TEMP[3]", ignoring case, but not "temp12" or "temp[]".
        /// </summary>
        private bool MatchesNamePattern(string tempDirectoryName)
        {
            var validDirectoryName = new Regex("^temp" + @"\[\d+\]" + "$", RegexOptions.IgnoreCase);
            return validDirectoryName.IsMatch(tempDirectoryName);
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            WinFormsApplication.Idle -= this.OnApplicationIdle;

            TraceEvent(TraceEventType.Stop, "Ready");
        }

        /// <summary>
        /// Starts the service at the configured address and gives it the component framework and
        /// configuration; ActivateRunningInstance is then called with the start arguments when they
        /// are not null.
        /// </summary>
        private void PrepareSingleInstanceService(string[] args)
        {
            SingleInstance.StartSingleInstanceService(this.singleInstanceServiceAddress);

            SingleInstance.SingleInstanceService.AnnounceComponentFramework(
                this.ComponentFramework,
                this.configuration);
            if (args != null)
            {
                SingleInstance.SingleInstanceService.ActivateRunningInstance(args);
            }
        }

        /// <summary>
        /// Deletes the three user data folders when the registry value is 1, then sets it to 2 so
        /// the reset happens only once. Errors are traced.
        /// </summary>
        private void ResetConfiguration()
        {
            try
            {
                var registry = WinFormsApplication.UserAppDataRegistry;
                // A missing value reads as 0, which skips the reset.
                if (registry != null && (int)registry.GetValue(ResetConfigurationName, 0) != 1)
                {
                    return;
                }

                DirectoryExtended.DeleteFailSafe(TheApplication.UserAppDataPath, true);
                DirectoryExtended.DeleteFailSafe(TheApplication.LocalUserAppDataPath, true);
                DirectoryExtended.DeleteFailSafe(TheApplication.ApplicationDataPath, true);

                if (registry != null)
                {
                    registry.SetValue(ResetConfigurationName, 2);
                }
            }
            catch (Exception ex)
            {
                DialogExceptionHandling.TraceException(ex, "Main");
            }
        }

        /// <summary>
        /// With an external message loop the host runs the window, so nothing is started here.
        /// </summary>
        private void RunMainWindow(IApplicationMainWindow mainWindow)
        {
            if (!configuration.ExternalMessageLoop)
            {
                mainWindow.Run();
            }
        }

        /// <summary>
        /// The mutex is created with initial ownership and kept in the field in every case. The
        /// first instance continues. A later one continues only if multiple instances are allowed;
        /// otherwise it stops, with a warning if no ready instance answers at the service address.
        /// </summary>
        private bool TryEnsureSingleInstance()
        {
            // ensure the startup is unique.
            this.mutex = new Mutex(true, this.mutexName, out bool createdNew);
            if (createdNew)
            {
                // mutex is alright, wait for possible inter-instance communication
                return false;
            }

            if (configuration.IsMultiInstanceAllowed)
            {
                return false;
            }

            if (SingleInstance.CheckForAnotherInstance(this.singleInstanceServiceAddress))
            {
                // don't start unless we know the other instance is ready.
                // otherwise we may be shut down by the early instance without knowing it.
                return true;
            }

            WinFormsMessageBox.Show(Resources.ErrorAnotherInstanceIsRunningAndNotReady, TheApplication.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return true;
        }
    }
}
