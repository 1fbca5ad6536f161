/*
 * Drives the plugin's startup: the first construction of its ExportOverride attribute calls
 * InitializeInternal, which adds logging providers chosen by command-line switches. It then either
 * loads a fixed list of assemblies and runs named initializer types, or logs a fatal message when
 * the OLP add-on rejects loading. Command-line arguments are parsed once into a static dictionary
 * that every switch check reads. Each registered assembly goes to the application loader and is
 * then searched for an embedded UX configuration patch. A failure in one assembly, one initializer
 * or the layout reset is logged and does not stop the rest.
 */
using Landalia.Logging;
using Landalia.Logging.Log4Net;
using LanviTix.ApplicationCore.CommandLine;
using LanviTix.ApplicationCore.Contracts;
using LanviTix.ApplicationCore.Logger;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using TelveVo.Create3D;
using TelveVo.UX.Shared;


namespace LanviTix.ApplicationCore
{
    /// <summary>
    /// Applying ExportOverride here is what starts InitializeInternal, when reflection constructs
    /// this attribute.
    /// </summary>
    [ExportOverride(typeof(LanviTixApplication))]
    [Export(typeof(IPlugin))]
    public class LanviTixApplication : IPlugin
    {
        public void Initialize()
        {
        }

        public void Exit()
        {
        }

        /// <summary>
        /// The logger abstraction serves this class's own messages, while the raw log4net logger
        /// below is the form AppLoader.LoadUserAssembly takes.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<LanviTixApplication>();

        private static readonly log4net.ILog Log4NetLogger = LogManager.GetLogger(typeof(LanviTixApplication));

        /// <summary>
        /// Progress messages go to this source unless the nowov switch is set; see
        /// LogStartupProgress.
        /// </summary>
        private static readonly TraceSource StartupProgress = new TraceSource("StartupProgress", SourceLevels.All);

        /// <summary>
        /// Stamp stored in the user config folder; a different value makes ResetDockLayout delete
        /// the saved layouts once, on the next start.
        /// </summary>
        private static readonly string DefaultDockLayoutRevision = "LandaliaDockLayoutV4";

        /// <summary>
        /// Parsed once from the whole process command line during type initialization; every switch
        /// and value lookup in this class reads this dictionary.
        /// </summary>
        public static IDictionary<string, CommandLineArgument> CommandLineArguments { get; } =
            new CommandLineArgumentParser().ParseArguments(Environment.CommandLine, false);

        private static string BaseDirectory { get; } = PathUtility.BaseDirectory;

        /// <summary>
        /// The nowov switch drops the WoV-dependent assemblies and initializers and also silences
        /// startup progress tracing.
        /// </summary>
        private static bool ExcludeWovComponents => CommandLineArguments.ContainsKey("nowov");

        private static bool ShouldCloseOnFirstIdle => CommandLineArguments.ContainsKey("closeonfirstidle");

        /// <summary>
        /// Order matters: logging providers are added before anything logs, and assemblies are
        /// registered before the initializers whose types live in them are resolved by name.
        /// </summary>
        internal static void InitializeInternal()
        {
            LoggerFactory.Default.AddLog4Net();

            ActivateConsoleLogging();

            ActivateDebugFileLogging();

            Logger.Debug("Initialize LANDALIA.Sim application core.");

            // On rejection no assemblies, initializers, idle close or layout reset run; the final
            // progress message is logged either way.
            if (!AddOnRejectsLoading())
            {
                RegisterAssemblies();

                ProcessSimInitializer();

                if (ShouldCloseOnFirstIdle)
                {
                    PrepareCloseOnFirstIdle();
                }

                ResetDockLayout();
            }
            else
            {
                Logger.Fatal("LANDALIA.OLP AddOn is disabled or not licensed. Skip loading goodies...");
            }

            LogStartupProgress("Continue startup sequence");
        }

        /// <summary>
        /// A relative name is resolved against the base directory; if no file is there, only its
        /// file name is tried, so LANDALIA\X.dll falls back to X.dll directly in the base
        /// directory. A file still not found is logged and skipped, not thrown.
        /// </summary>
        internal static void RegisterAssembly(string assemblyName)
        {
            LogStartupProgress($"Register assembly '{assemblyName}'");

            var assemblyFileName = Path.IsPathRooted(assemblyName) ? assemblyName : Path.Combine(BaseDirectory, assemblyName);

            if (!File.Exists(assemblyFileName))
            {
                // Try not to care for a relative path if caller passed one
                assemblyFileName = Path.Combine(BaseDirectory, Path.GetFileName(assemblyName));
                if (!File.Exists(assemblyFileName))
                {
                    Logger.Error($"Could not find assembly '{assemblyName}' at '{assemblyFileName}'.");
                    return;
                }
            }

            // The loader gets the path with its first BaseDirectory.Length characters removed,
            // i.e. the remainder after the base directory prefix.
            AppLoader.Instance.LoadUserAssembly(Log4NetLogger, assemblyFileName.Substring(BaseDirectory.Length));

            // The same file is loaded through reflection only to read its manifest resources for a
            // UX patch.
            var assembly = System.Reflection.Assembly.LoadFrom(assemblyFileName);
            PatchUxConfiguration(assembly);
        }

        /// <summary>
        /// Answers whether loading is rejected: false at once in the Sim environment, otherwise the
        /// add-on is loaded and its CanBeUsed flag is inverted.
        /// </summary>
        private static bool AddOnRejectsLoading()
        {
            if (ConditionalExportAttribute.IsLanviTixEnvironment)
            {
                return false;
            }

            try
            {
                // LogOlpVersion catches its own errors, so only registration or the container
                // lookup can make this block fall into the catch.
                LogOlpVersion(@"LANDALIA\UXAddOn.Landalia.Olp.dll");

                // A missing add-on file is only logged by RegisterAssembly, so the container
                // lookup below then decides the outcome.
                RegisterAssembly(@"LANDALIA\UXAddOn.Landalia.Olp.dll");

                // Check license
                return !Caliburn.Micro.IoC.Get<ILandaliaOlpAddOn>(null).CanBeUsed;
            }
            catch
            {
                // Any failure, including an unloadable add-on or an unresolvable
                // ILandaliaOlpAddOn, is treated as a rejection.
                return true;
            }
        }

        private static void LogOlpVersion(string assemblyName)
        {
            try
            {
                var fileVersion = FileVersionInfo.GetVersionInfo(Path.IsPathRooted(assemblyName)
                    ? assemblyName
                    : Path.Combine(BaseDirectory, assemblyName));
                Logger.Fatal($"'{fileVersion.ProductName}' Version: '{fileVersion.ProductVersion}'");
            }
            catch (Exception ex)
            {
                Logger.Warn($"Cannot emit OLP Version: {ex}");
            }
        }

        /// <summary>
        /// After the main window has been shown, its close is queued at ApplicationIdle priority,
        /// so it runs only once the dispatcher has no higher-priority work such as input or
        /// rendering pending.
        /// </summary>
        private static void PrepareCloseOnFirstIdle()
        {
            var application = Caliburn.Micro.IoC.Get<IApplication>(null);
            application.MainWindowShown += (s, e) =>
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                    new Action(() => System.Windows.Application.Current.MainWindow?.Close()));
            };
        }

        /// <summary>
        /// Enabled only by one of three switch names given without a value; the same name carrying
        /// a value does not count. The provider logs at Verbose with the optional filter and regex
        /// mode.
        /// </summary>
        private static void ActivateConsoleLogging()
        {
            if (!new[] {"ConsoleLogging", "ConsoleLog", "ConsoleLogger"}.Any(n =>
                    CommandLineArguments.TryGetValue(n, out var arg) && string.IsNullOrEmpty(arg.Value)))
            {
                return;
            }

            LoggerFactory.Default.AddProvider(new SimConsoleLoggerProvider(LogLevel.Verbose, GetLogFilter(), GetUseRegex()));
        }

        /// <summary>
        /// Same valueless-switch rule for DebugLog; file, level and filter come from their own
        /// arguments.
        /// </summary>
        private static void ActivateDebugFileLogging()
        {
            if (!new[] {"DebugLog"}.Any(n =>
                    CommandLineArguments.TryGetValue(n, out var arg) && string.IsNullOrEmpty(arg.Value)))
            {
                return;
            }

            LoggerFactory.Default.AddProvider(new DebugFileLoggerProvider(GetDebugLogFile(), GetLogLevel(), GetLogFilter(), GetUseRegex()));
        }

        private static bool GetUseRegex()
        {
            return CommandLineArguments.ContainsKey("useRegex") || CommandLineArguments.ContainsKey("regex");
        }

        /// <summary>
        /// filter takes precedence over logFilter; null when neither is present.
        /// </summary>
        private static string GetLogFilter()
        {
            if (CommandLineArguments.TryGetValue("filter", out var argument))
            {
                return argument.Value;
            }

            return CommandLineArguments.TryGetValue("logFilter", out argument) ? argument.Value : null;
        }

        /// <summary>
        /// file takes precedence over logFile; null when neither is present.
        /// </summary>
        private static string GetDebugLogFile()
        {
            if (CommandLineArguments.TryGetValue("file", out var argument))
            {
                return argument.Value;
            }

            return CommandLineArguments.TryGetValue("logFile", out argument) ? argument.Value : null;
        }

        /// <summary>
        /// The name is matched case-insensitively; a name that is not a LogLevel member makes
        /// Enum.Parse throw, and nothing between here and InitializeInternal catches it. Without
        /// the argument the level is Verbose.
        /// </summary>
        private static LogLevel GetLogLevel()
        {
            if (CommandLineArguments.TryGetValue("level", out var argument))
            {
                return (LogLevel) Enum.Parse(typeof(LogLevel), argument.Value, true);
            }

            return LogLevel.Verbose;
        }

        /// <summary>
        /// Initializers run in GetInitializers order; an exception from one is logged and the loop
        /// goes on to the next.
        /// </summary>
        private static void ProcessSimInitializer()
        {
            foreach (var initializer in GetInitializers())
            {
                try
                {
                    LogStartupProgress($"Processing initializer '{initializer}'");
                    InvokeInitializer(initializer);
                }
                catch (Exception ex)
                {
                    Logger.Error($"Could not process {initializer}{Environment.NewLine}{ex}.");
                }
            }
        }

        /// <summary>
        /// Static classes are abstract and sealed in metadata and cannot be instantiated, so only
        /// their static constructor is run; other types are created with a parameterless
        /// constructor and must implement ISimInitializer.
        /// </summary>
        private static void InvokeInitializer(string initializer)
        {
            bool IsStatic(Type initializerType)
            {
                return initializerType.IsClass && initializerType.IsAbstract && initializerType.IsSealed;
            }

            // Type.GetType needs the assembly-qualified form, as produced by GetInitializers; an
            // unresolved name returns null and is logged.
            var type = Type.GetType(initializer);
            if (type == null)
            {
                Logger.Error($"Registered initializer type '{initializer}' could not be resolved.");
                return;
            }

            if (IsStatic(type))
            {
                // TypeInitializer is null for a static class without a static constructor; this
                // call then throws and ProcessSimInitializer logs it.
                type.TypeInitializer.Invoke(null, null);
            }
            else if (Activator.CreateInstance(type) is ISimInitializer initializerInstance)
            {
                initializerInstance.Initialize();
            }
            else
            {
                Logger.Error($"Registered initializer '{initializer}' do not implement 'ISimInitializer'.");
            }
        }

        /// <summary>
        /// Assemblies are registered in this order; nowov drops the WoV-related block, and
        /// WelcomeWindow is added only in the Sim environment.
        /// </summary>
        private static IEnumerable<string> GetAssemblies()
        {
            yield return @"LANDALIA\LanviTix.AtomsUtils.dll";

            yield return @"LANDALIA\LanviTix.Programming.dll";
            yield return @"LANDALIA\LanviTix.ProgrammingCore.dll";

            yield return @"LANDALIA\LanviTix.Programming.Statements.dll";
            yield return @"LANDALIA\LanviTix.Programming.TechnologyCore.dll";
            yield return @"LANDALIA\LanviTix.Programming.Online.dll";

            yield return @"LANDALIA\LanviTix.Programming.Debugging.dll";

            if (!ExcludeWovComponents)
            {
                yield return @"LANDALIA\LanviTix.WoVIntegration.dll";
                yield return @"LANDALIA\LanviTix.ObjectStoreMagic.dll";

                yield return @"LANDALIA\LanviTix.FieldBus.dll";
                yield return @"LANDALIA\LanviTix.FieldBus.Wov.dll";
                yield return @"LANDALIA\LanviTix.CellDiagram.dll";
                yield return @"LANDALIA\LanviTix.SafetyConfiguration.dll";
                yield return @"LANDALIA\LanviTix.SafetyConfiguration.UI.dll";
                yield return @"LANDALIA\LanviTix.SafetyConfiguration.3D.dll";
                yield return @"LANDALIA\LanviTix.BrakeTest.dll";
            }

            yield return @"LANDALIA\LanviTix.MadaService.dll";
            yield return @"LANDALIA\LanviTix.TechnologyManager.dll";
            yield return @"LANDALIA\LanviTix.MotionSimulation.dll";
            yield return @"LANDALIA\LanviTix.StoppingDistance.dll";
            yield return @"LANDALIA\LanviTix.RoboTeam.dll";

            yield return @"LANDALIA\LanviTix.SafetyPlc.dll";

            yield return @"LANDALIA\LanviTix.SafetySignals.dll";
            yield return @"LANDALIA\LanviTix.SafetySignalsCore.dll";

            yield return @"LANDALIA\LanviTix.Trace.dll";

            yield return @"LANDALIA\LanviTix.RemoteAccess.dll";

            if (ConditionalExportAttribute.IsLanviTixEnvironment)
            {
                yield return @"LANDALIA\LanviTix.WelcomeWindow.dll";
            }
        }

        /// <summary>
        /// Each entry is an assembly-qualified type name, processed in this order by
        /// ProcessSimInitializer.
        /// </summary>
        private static IEnumerable<string> GetInitializers()
        {
            yield return "LanviTix.ProgrammingCore.Statements.ApplicationEvents, LanviTix.ProgrammingCore";

            if (!ExcludeWovComponents)
            {
                // The KOP-to-WoV simulation object adapter. Must be registered _before_
                // WovUniversalDevice to guarantee the highest priority adapter lookup.
                yield return "LanviTix.WoVIntegration.AfSimInitializer, LanviTix.WoVIntegration";

                // Register KOP extensions if any
                yield return "LanviTix.WoVIntegration.KopSimExtensionsFinder, LanviTix.WoVIntegration";
            }
        }

        /// <summary>
        /// Each assembly is registered independently; an exception from one is logged and the rest
        /// still load.
        /// </summary>
        private static void RegisterAssemblies()
        {
            foreach (var assemblyName in GetAssemblies())
            {
                try
                {
                    RegisterAssembly(assemblyName);
                }
                catch (Exception ex)
                {
                    Logger.Error($"Error registering assembly {assemblyName}.", ex);
                }
            }
        }

        /// <summary>
        /// Only the first manifest resource whose name ends with UxConfigurationPatch.xml, in any
        /// letter case, is applied; further matches are ignored.
        /// </summary>
        private static void PatchUxConfiguration(System.Reflection.Assembly assembly)
        {
            var patch = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith("UxConfigurationPatch.xml", StringComparison.InvariantCultureIgnoreCase));

            if (patch == null)
            {
                return;
            }

            // The patch modifies the IUXConfiguration taken from the container, so that service
            // must be resolvable whenever an assembly carrying a patch is registered.
            var patcher = new UxConfigurationPatcher(Caliburn.Micro.IoC.Get<IUXConfiguration>(null));
            using (var configPatch = assembly.GetManifestResourceStream(patch))
            {
                patcher.ApplyPatches(configPatch, assembly);
            }
        }

        private static void LogStartupProgress(string message)
        {
            // With nowov set, nothing is traced, including the final "Continue startup sequence"
            // message.
            if (ExcludeWovComponents)
            {
                return;
            }

            StartupProgress.TraceInformation(message);
        }

        /// <summary>
        /// Resets the dock layout to the default if the layout format changed.
        /// Revision string is stored in the config folder.
        /// </summary>
        private static void ResetDockLayout()
        {
            try
            {
                var configFolder = Caliburn.Micro.IoC.Get<IApplicationSettingService>(null).UserConfigFolder;
                var revisionFile = Path.Combine(configFolder, "DefaultDockLayoutRevision.config");
                // A missing revision file reads as empty, so the first start always clears layouts
                // and writes the stamp. The comparison is exact, so any extra character such as a
                // trailing newline also triggers a reset.
                var revision = File.Exists(revisionFile) ? File.ReadAllText(revisionFile, Encoding.UTF8) : string.Empty;

                if (revision == DefaultDockLayoutRevision)
                {
                    return;
                }

                // Every DefaultLayout_*.xml and UserLayout_*.xml in the config folder is deleted.
                foreach (var defaultLayoutFile in Directory.GetFiles(configFolder, string.Format("DefaultLayout_{0}.xml", "*")))
                {
                    File.Delete(defaultLayoutFile);
                }

                foreach (var userLayoutFile in Directory.GetFiles(configFolder, string.Format("UserLayout_{0}.xml", "*")))
                {
                    File.Delete(userLayoutFile);
                }

                // The stamp is written last, so if a deletion throws, the reset is tried again on
                // the next start.
                File.WriteAllText(revisionFile, DefaultDockLayoutRevision, Encoding.UTF8);
            }
            catch (Exception exc)
            {
                Logger.Error("Error on reset default dock layout.", exc);
            }
        }
    }
}
