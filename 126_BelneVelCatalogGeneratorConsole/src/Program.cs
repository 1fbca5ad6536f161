/*
 * Console entry point for the catalog generator. Main checks the user's domain, then parses the
 * arguments into a configuration, which a named profile may replace completely. It shows help or
 * initializes the component framework, then resolves ICatalogGeneratorService and runs it. Every
 * outcome becomes a CatalogGeneratorResult exit code: success, invalid arguments, the error's own
 * code, or unhandled. Optional flags make it wait for a key before or after the run.
 */
using System;
using System.Globalization;
using Syritia.Components;
using BelneVel.CatalogGeneratorConsole.Configuration;
using BelneVel.CatalogGeneratorConsole.ErrorHandling;
using BelneVel.CatalogGeneratorConsole.Implementation;
using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.CatalogGeneratorConsole
{
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using JetBrains.Annotations;

    [UsedImplicitly]
    internal static class Program
    {      
        private const string LogCategory = "CatalogGeneratorConsole";
        /// <summary>
        /// Debug logger for this program; exceptions are written to it in addition to LogHelper.
        /// </summary>
        internal static readonly DebugLogger Log = new DebugLogger(LogCategory, -1, TraceEventType.Information, LogCategory, 0);

        /// <summary>
        /// If the provider itself implements T, it is returned without calling GetService.
        /// Otherwise the GetService result is cast, so a null result stays null for reference
        /// types, which Main relies on when it checks for the generator service.
        /// </summary>
        public static T GetService<T>(this IServiceProvider serviceProvider)
        {
            if (serviceProvider is T)
            {
                return (T)serviceProvider;
            }
            else
            {
                return (T) serviceProvider.GetService(typeof (T));
            }
        }

        /// <summary>
        /// Writes the usage text, then blocks on Console.Read until input arrives.
        /// </summary>
        private static void DisplayHelp()
        {
            Console.WriteLine("Use of Catalog generator:");
            Console.WriteLine("CatalogGenerator [-H|h]");
            Console.WriteLine(
                "               | [-C CatalogPath=<path> CatalogVersion=<version> [CatalogType=<Robot|ExternalKinematic|Drive>] [KrcType=<KRC|VKRC>] KrcVersion=<version> [Vendor=<vendor name>] [MadaRootPath=<path>] [PimPath=<path>] [FirmwareVersion=<version>] [FirmwareType=<type>] [ControllerGeneration=<generation>] [-pinned] [-o] [-au]]");

            Console.WriteLine(
                "               | [-U CatalogPath=<path> CatalogVersion=<version> [CatalogType=<Robot|ExternalKinematic|Drive>] [ExistingCatalogPath=<path>] [KrcType=<KRC|VKRC>] KrcVersion=<version> [Vendor=<vendor name>] [MadaRootPath=<path>]  [PimPath=<path>] [FirmwareVersion=<version>] [FirmwareType=<type>] [ControllerGeneration=<generation>] [-pinned] [-sb] [-au]]");
            Console.WriteLine(
                "                 [-wb] [-we] [-wa] [-w]");
            Console.WriteLine();
            Console.WriteLine(" -H                               Print this information");
            Console.WriteLine(" -C                               Create a new catalog");
            Console.WriteLine(" -U                               Update existing catalog");
            Console.WriteLine();
            Console.WriteLine("  CatalogPath                     Full path of the new catalog");
            Console.WriteLine("  CatalogVersion                  Version of the new catalog");
            Console.WriteLine("  CatalogType (optional)          Type of elements in the catalog <Robot|ExternalKinematic|Drive|DriveKinematic|Kmc> ");
            Console.WriteLine("  ExistingCatalogPath (optional)  Full path to the existing catalog");
            Console.WriteLine("  MadaRootPath (optional)         Full path to the mada directory structure");
            Console.WriteLine("  MotoFilesPath (optional)        Directory containing the motor files. Not needed if madas have cd structure");
            Console.WriteLine("  ServoFilesPath (optional)       Directory containing the servo files. Not needed if madas have cd structure");
            Console.WriteLine("  SupplyFilesPath (optional)      Directory containing the supply files. Not needed if madas have cd structure");
            Console.WriteLine("  KrcType (optional)              Krc Type");
            Console.WriteLine("  KrcVersion                      Krc version");
            Console.WriteLine("  Vendor                          Vendor for all generated catalog elements");
            Console.WriteLine("  PimPath (optional)              Full path to the product information directory");
            Console.WriteLine("  FirmwareVersion (optional)      Version of the compatible device controller version, e.g. 8.6");
            Console.WriteLine("  FirmwareType (optional)         Type of the compatible device controller firmware type, e.g. Kss");
            Console.WriteLine("  ControllerGeneration (optional) Compatible device controller generation, e.g. Krc4");
            Console.WriteLine();
            Console.WriteLine(" -o                               Override existing catalog");
            Console.WriteLine(" -sb                              Suppress backup of existing catalog");
            Console.WriteLine(" -pinned                          Flag indicating if the generated catalog should be pinned or not");
            Console.WriteLine(" -convert2Zip                     Flag indicating if the generated / updated catalog should be also converted to a zip file (.wvc)");
            Console.WriteLine(" -au                              Allow unknown kinematics");
            Console.WriteLine(" -wb                              Wait for key before process (f.e. for debugging)");
            Console.WriteLine(" -we                              Wait for key on each error");
            Console.WriteLine(" -wa                              Wait for key after process only on errors");
            Console.WriteLine(" -w                               Wait for key after process");

            Console.Read();
        }


        /// <summary>
        /// The order matters: set the UI culture, let the exception handler know the framework,
        /// then Init, and only after a successful Init mark initialization as complete.
        /// </summary>
        private static void InitializeApplication(UnexpectedExceptionHandling exceptionHandling, SyritiaComponentFramework componentFramework)
        {
            // Einstellung der UI Kulturkennung auf aktuellen Wert.
            componentFramework.UICulture = CultureInfo.CurrentUICulture;

            // Erstellen der UnhandledExceptionEventHandler
            exceptionHandling.AnnounceComponentFramework(componentFramework);

            // ComponentFramework initialisieren.
            try
            {
                componentFramework.Init();
            }
            catch (ConfigurationErrorsException configurationErrorsException)
            {
                // Only user configuration errors are recovered. The named config file is deleted
                // and Init runs once more, and a second failure propagates to Main.
                if (!UnexpectedExceptionHandling.IsUserConfigException(configurationErrorsException))
                {
                    throw;
                }

                Log.WriteError(String.Format("File \"{0}\" will be deleted.", configurationErrorsException.Filename));
                File.Delete(configurationErrorsException.Filename);
                componentFramework.Init();
            }
            // Set only after Init has succeeded, including the retry path.
            exceptionHandling.InitCompleted = true;
        }

        /// <summary>
        /// Returns the numeric CatalogGeneratorResult as the process exit code, with -1 and -10000
        /// as the early exits below.
        /// </summary>
        private static int Main(string[] args)
        {
            // Starts as Success, and only the catch blocks below change it.
            var catalogGeneratorResult = CatalogGeneratorResult.Success;
            // A default object, so the wait-for-key check after the try still has a configuration
            // when parsing throws.
            var commandLineConfiguration = new CatalogGeneratorConfiguration();
            ActiveDirectoryManager pc = new ActiveDirectoryManager();

            // The domain check runs before any argument handling, so a rejected user gets -1 with
            // no help text and no key wait.
            if (!pc.IsValidDomain(pc.GetUserDomainName(), pc.GetDomainName()))
            {
                LogHelper.WriteWarning("Permission denied");
                return -1;
            }

            try
            {
                // Missing arguments go through the CommandLineArgumentException handler, which
                // prints help and sets InvalidCommandLineArguments.
                if (args == null || args.Length == 0)
                {
                    throw new CommandLineArgumentException("No CatalogGenerator configuration provided");
                }

                commandLineConfiguration = ParseCommandLineHelper.ParseCommandLine(args, ApplicationEnvironment.Current);

                // A profile replaces the whole parsed configuration, so other command-line
                // options, including the wait flags, come from the profile.
                if (commandLineConfiguration.Profile != null)
                {
                    LogHelper.WriteInfo("Loading Profile: {0}", 100, commandLineConfiguration.Profile);
                    commandLineConfiguration = MadaConfiguration.CatalogGeneration.Profile
                            .Load(commandLineConfiguration.Profile)
                            .ToConfiguration();
                }

                if (commandLineConfiguration.WaitForKeyAtTheBeginning)
                {
                    WaitForKey("Not startet yet. Wait for Key ......");
                }

                // Help returns 0 before the component framework is created or initialized.
                if (commandLineConfiguration.ActionType == MadaConfiguration.CatalogGeneration.ActionType.Help)
                {
                    DisplayHelp();

                    return 0;
                }

                UnexpectedExceptionHandling exceptionHandling = new UnexpectedExceptionHandling();
                SyritiaComponentFramework syritiaComponentFramework = new SyritiaComponentFramework();
                InitializeApplication(exceptionHandling, syritiaComponentFramework);
                // -10000 is returned when the exception handler asked for shutdown during
                // initialization.
                if (exceptionHandling.ShutDownRequested)
                {
                    return -10000;
                }

                // Run obtains its configuration from this provider, which is given both the
                // command-line configuration and a user config accessor.
                var configurationProvider = new CatalogGeneratorConfigurationProvider(commandLineConfiguration, new UserConfigAccessor());
                var catalogGenerator = syritiaComponentFramework.GetService<ICatalogGeneratorService>();
                // A missing generator service is turned into an exception carrying the
                // ServiceNotFound result code.
                if (catalogGenerator == null)
                {
                    throw MessageHelper.CreateException(ExceptionSource.CatalogGenerator,
                        CatalogGeneratorResult.ServiceNotFound, "ICatalogGeneratorService");
                }

                catalogGenerator.Run(configurationProvider);
                LogHelper.WriteInfo("CatalogGenerator finished");

                LogHelper.WriteInfo("#----------------o0o---------------#", 1);
                LogHelper.WriteInfo(string.Empty);
                // The user and domain summary and the logo are written only when Run returns
                // without throwing.
                LogHelper.WriteInfo(string.Format("User: {0}\\{1}", pc.GetUserDomainName(), pc.GetUserName()));
                LogHelper.WriteInfo(string.Format("DomainName: {0}", pc.GetDomainName()));
                LogHelper.WriteInfo(string.Empty);
                WriteLogo();
            }
            catch (CommandLineArgumentException clae)
            {
                // Invalid arguments print the message followed by the full help, which also waits
                // for input.
                catalogGeneratorResult = CatalogGeneratorResult.InvalidCommandLineArguments;
                Console.WriteLine(clae.Message);
                Console.WriteLine();
                DisplayHelp();
            }
            catch (CatalogGeneratorException cge)
            {
                LogHelper.WriteError(cge);
                Log.WriteException(cge);

                Console.WriteLine(cge);
                // The jenkins build stops only when return code from other programs is set.
                if (cge.Error.Source == ExceptionSource.CatalogGenerator || cge.Error.Source == ExceptionSource.Mada)
                {
                    catalogGeneratorResult = (CatalogGeneratorResult) cge.Error.Code;
                }
                else
                {
                    catalogGeneratorResult = CatalogGeneratorResult.UnhandledException;
                }          
            }
            catch (Exception ex)
            {
                // Any other exception ends as UnhandledException, written to the console,
                // LogHelper and the debug log.
                catalogGeneratorResult = CatalogGeneratorResult.UnhandledException;
                Console.WriteLine(ex);
                LogHelper.WriteLog(ex.ToString(), (int)catalogGeneratorResult, System.Diagnostics.TraceEventType.Error);
                Log.WriteException(ex);
            }

            // WaitForKeyAfterRun always waits; the errors-only flag waits just when the result is
            // not Success.
            if (commandLineConfiguration.WaitForKeyAfterRun || (commandLineConfiguration.WaitForKeyOnErrorsAfterRun && catalogGeneratorResult != CatalogGeneratorResult.Success))
            {
                WaitForKey("Press any key ...");
            }

            return (int) catalogGeneratorResult;
        }

        /// <summary>
        /// Prints the prompt and blocks until a key is pressed.
        /// </summary>
        private static void WaitForKey(string textOnConsole)
        {
            System.Console.WriteLine(textOnConsole);
            System.Console.ReadKey();
        }

        /// <summary>
        /// Writes a fixed multi-line text banner to the info log, one LogHelper call per line.
        /// </summary>
        private static void WriteLogo()
        {
            LogHelper.WriteInfo(@"                     *                                                              ");
            LogHelper.WriteInfo(@" (  `             (                      *   )                                      ");
            LogHelper.WriteInfo(@" )\))(       )    )\ )      )          ` )  /(   (    (  (      (    (              ");
            LogHelper.WriteInfo(@"((_)()\   ( /(   (()/(   ( /(           ( )(_))  )\   )\))(    ))\   )(    (        ");
            LogHelper.WriteInfo(@"(_()((_)  )(_))   ((_))  )(_))         (_(_())  ((_) ((_))\   /((_) (()\   )\       ");
            LogHelper.WriteInfo(@"|  \/  | ((_)_    _| |  ((_)_          |_   _|   (_)  (()(_) (_))    ((_) ((_)      ");
            LogHelper.WriteInfo(@"| |\/| | / _` | / _` |  / _` |           | |     | | / _` |  / -_)  | '_| (_-<      ");
            LogHelper.WriteInfo(@"|_|  |_| \__,_| \__,_|  \__,_|           |_|     |_| \__, |  \___|  |_|   /__/      ");
            LogHelper.WriteInfo(@"                                                     |___/                          ");
        }
    }
}
