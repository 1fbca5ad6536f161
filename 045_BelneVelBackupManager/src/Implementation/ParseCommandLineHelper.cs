/*
 * Turns the raw arguments into a BackupManagerConfiguration and rejects any parameter not allowed
 * for the chosen command, as well as any required one that is missing. It also keeps a copy of the
 * process command line with password values masked for logging. ParseCommandLine drives the flow:
 * the parser yields a dictionary of used keys, the mapper fills a fresh configuration from it, the
 * configuration's ActionType selects the allowed parameter list, and that list is checked against
 * the dictionary keys. Validation failures are logged and raised as CommandLineArgumentException;
 * DisplayHelp only writes usage text to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.BackupManager.Configuration;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.CoreUtil.CommandLineArguments;
using BelneVel.Common.Configuration;
using ApplicationInstallationType = BelneVel.Common.Configuration.KRCInstallationType;

namespace BelneVel.BackupManager.Implementation
{
    public static class ParseCommandLineHelper
    {
        /// <summary>
        /// Set only by ParseCommandLine after validation passes, so it stays null until a parse
        /// succeeds and keeps its previous value when a later parse throws.
        /// </summary>
        public static string ParameterString { get; private set; }

        /// <summary>
        /// Full parameter names, used both in the allowed-parameter lists and in the password
        /// masking below.
        /// </summary>
        private static string NetworkPasswordArgument = "Password";
        private static string UserPasswordArgument = "KrcPassword";
        private static string UserArgument = "User";

        public static BackupManagerConfiguration ParseCommandLine(string[] args,
            IApplicationEnvironment applicationEnvironment)
        {
            // Parse returns the used parameters as key/value pairs; these keys, not the mapped
            // properties, are what the scope checks inspect.
            var dict = CommandLineParser.Parse<BackupManagerConfiguration>(args, true);

            // The mapper gets its own copy of the dictionary with case-sensitive invariant-culture
            // key comparison, and it starts from a new instance carrying the constructor defaults.
            var backupAppConfig = CommandLineParser.Map<BackupManagerConfiguration>(
                new BackupManagerConfiguration(),
                new Dictionary<string, string>(dict, StringComparer.InvariantCulture));

            // Validation runs on the mapped result because its ActionType decides the scope; it
            // throws before ParameterString is updated.
            CheckCommandLineArgs(backupAppConfig, dict, applicationEnvironment);
            // Environment.CommandLine is the whole process command line, including the program
            // path, so masking works on the text as typed.
            ParameterString = GetParametersForLogging(dict, Environment.CommandLine);

            return backupAppConfig;
        }

        /// <summary>
        /// Writes fixed usage text; it reads no configuration and does not depend on the active
        /// scope.
        /// </summary>
        public static void DisplayHelp()
        {
            Console.WriteLine(string.Empty);
            Console.WriteLine("Usage:");
            Console.WriteLine(
                "BackupManager.exe \n" +
                " -h  \n" +
                " -I  IpAddress=<ipAddr> [KopFileStorageDirectory=<path>]\n" +
                "     [ProjectBackupDirectory=<path>] [HistoryCount=<historyCount>] \n" +
                "     [KrcAdmin=>ka>] [KrcPassword=<kpw>]\n" +
                " -B  [IpAddress=<ipAddr>] [KopFileStorageDirectory=<path>] [ProjectBackupDirectory=<path>] \n" +
                "     [User=<name>] [Password=<password>]  [HistoryCount=<historyCount>] [LogPath=<logPath>] \n" +
                "     [KrcAdmin=>ka>] [KrcPassword=<kpw>]\n" +
                "     [-sh] [-ao] [-so] [-sr] [-us]\n" +
                " -R  [-da] [LogPath=<logPath>]\n");

            Console.WriteLine("Commands:");
            Console.WriteLine(" -h      Print help");
            Console.WriteLine(" -I      Save the give parameters to the controllers configuration");
            Console.WriteLine(" -B      Backup a Project from the backup location including Landalia Option Packages/RDC Data");
            Console.WriteLine(" -R      Restores a Project including Landalia Option Packages using the controllers configuration." +
                "\n         Runs just on controller.");
            Console.WriteLine("\n");
            Console.WriteLine("Parameters:");
            Console.WriteLine(" IpAddress               [ip]  IP-Address of the controller. If not given working on local machine.");
            Console.WriteLine(" ProjectBackupDirectory  [pd]  Directory to backup the projects of the specified controller.");
            Console.WriteLine("                               Can contain wildcards - see *");
            Console.WriteLine(" KopFileStorageDirectory [kd]  Directory of the Landalia Option Package Files Storage.");
            Console.WriteLine("                               Can contain wildcards - see *");
            Console.WriteLine("                               If not given, 'ProjectBackupDirectory' will be used.");
            Console.WriteLine(" User                    [u]   Username for network authentication");
            Console.WriteLine(" Password                [pw]  Password for network authentication. The password may be encrypted.");
            Console.WriteLine(" KrcAdmin                [ka]  KRC administrator user for remote access authentication");
            Console.WriteLine(" KrcPassword             [kpw] KRC password for remote access authentication.");
            Console.WriteLine(" HistoryCount            [hc]  Number of stored backups in the history (default = 10)");
            Console.WriteLine(" LogPath                 [lp]  File- or folderpath to save the generated log file.");
            Console.WriteLine("                               Can contain wildcards - see *");
            Console.WriteLine("");
            Console.WriteLine("Options:");
            Console.WriteLine(" -ao                           Save active project only, no base and initial project");
            Console.WriteLine(" -sh                           The Program will create no history on this run");
            Console.WriteLine(" -so                           Suppress backup options (kop)");
            Console.WriteLine(" -sr                           Suppress backup RDC data");
            Console.WriteLine(" -us                           Use robot configuration instead of command line parameters. ");
            Console.WriteLine("                               IpAddress is the only allowed is this case.");
            Console.WriteLine(" -da                           Do activation after project restore.");
            Console.WriteLine();
            Console.Write("* Wildcards: '%RobName%, %SerialNum%, %CtrlName%, %CellName%, %IpAddress%'");
            Console.WriteLine();
        }


        /// <summary>
        /// Each password argument is looked up under its long name and under its alias separately,
        /// because the lookup uses the exact dictionary key.
        /// </summary>
        internal static string GetParametersForLogging(IDictionary<string,string> dictionary, string cmdLine)
        {
            cmdLine = MaskArgumentValue(dictionary, NetworkPasswordArgument, cmdLine);
            cmdLine = MaskArgumentValue(dictionary, "pw", cmdLine);
            cmdLine = MaskArgumentValue(dictionary, UserPasswordArgument, cmdLine);
            cmdLine = MaskArgumentValue(dictionary, "kpw", cmdLine);

            return cmdLine;
        }

        /// <summary>
        /// string.Replace swaps every occurrence of the value anywhere in the line, not only after
        /// the parameter name; with Password=abc the line "-B User=abc Password=abc" becomes "-B
        /// User=*** Password=***". Empty values are skipped because Replace throws on an empty
        /// search string.
        /// </summary>
        private static string MaskArgumentValue(IDictionary<string, string> dictionary, string argument, string cmdLine)
        {
            string value;
            if (dictionary.TryGetValue(argument, out value) && !string.IsNullOrEmpty(value))
            {
                cmdLine = cmdLine.Replace(value, "***");
            }

            return cmdLine;
        }

        /// <summary>
        /// The application counts as running on a controller for any installation type other than
        /// Unknown; this flag feeds both the scope list and the -us limits.
        /// </summary>
        private static void CheckCommandLineArgs(BackupManagerConfiguration backupManagerConfiguration, IDictionary<string, string> parameter,
            IApplicationEnvironment applicationEnvironment)
        {
            var runsOnController =
                applicationEnvironment.InstallationType != ApplicationInstallationType.Unknown;

            var allowedParameters = GetAllowedParametersFromScope(backupManagerConfiguration.ActionType,
                runsOnController);

            var limitedAllowedParameters = LimitParameters(allowedParameters, backupManagerConfiguration.ActionType, parameter, runsOnController);
            
            CheckParameterForCorrectUsage(limitedAllowedParameters, parameter);
        }

        /// <summary>
        /// Only a backup that uses -us gets a reduced list: the stored robot settings stand in for
        /// the other parameters, so only the switch, IpAddress, the KRC credentials, -us itself and
        /// -w pass, and any other key, such as pd, is rejected.
        /// </summary>
        private static List<CommandLineParameter> LimitParameters(List<CommandLineParameter> allowedParameters, 
            ActionType actionType, 
            IDictionary<string,string> parameter,
            bool runsOnController)
        {
            // The key must be exactly "us", because the -us entry has no aliases.
            if (actionType != ActionType.Backup || !parameter.ContainsKey("us"))
            {
                return allowedParameters;
            }

            var limitedParameters = new List<CommandLineParameter>();
            // The command switch is listed again because the reduced list replaces the full one
            // rather than extending it.
            limitedParameters.Add(new CommandLineParameter("B", false, new[] { "Backup" }));
            // IpAddress gets the same runsOnController flag as in the full backup list, so
            // off-controller runs are treated alike with or without -us.
            limitedParameters.Add(new CommandLineParameter("IpAddress", runsOnController, new[] { "IPAddress", "ip" }));
            limitedParameters.Add(new CommandLineParameter("KrcAdmin", true, new string[] { "ka" }));
            limitedParameters.Add(new CommandLineParameter("KrcPassword", true, new string[] { "kpw" }));
            limitedParameters.Add(new CommandLineParameter("us", true, new string[] { }));
            limitedParameters.Add(new CommandLineParameter("w", true, new string[] { }));

            return limitedParameters;
        }

        /// <summary>
        /// The check runs in two passes: first every used key must match some allowed name or
        /// alias, then every allowed entry is checked for presence. The first failure logs and
        /// throws, so later problems go unreported.
        /// </summary>
        private static void CheckParameterForCorrectUsage(
            List<CommandLineParameter> allowedParameters,
            IDictionary<string, string> parameter)
        {
            foreach (var usedParameter in parameter.Keys)
            {
                if (!IsUsedParameterAllowed(usedParameter, allowedParameters))
                {
                    LogHelper.WriteError("The parameter '{0}' is not allowed to be used in this context", usedParameter);
                    throw new CommandLineArgumentException("The Parameter '" + usedParameter + "' is not allowed in this scope.");
                }
            }

            foreach (var allowedParameter in allowedParameters)
            {
                IsMandatoryParameterPresent(allowedParameter, parameter.Keys);
            }
        }

        /// <summary>
        /// Builds the parameter list for exactly one command; ActionType.None, or a combination
        /// such as Backup|Restore (0x02|0x04 = 0x06), matches no case and ends in
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static List<CommandLineParameter> GetAllowedParametersFromScope(ActionType backupManagerCommand, bool runsOnController)
        {
            var allowedParameters = new List<CommandLineParameter>();

            switch (backupManagerCommand)
            {
                case ActionType.DisplayHelp:
                    // The help scope accepts only the help switch under its four spellings, plus
                    // -w.
                    allowedParameters.Add(new CommandLineParameter("h", false, new[]
                    {
                        "DisplayHelp", 
                        "Help", 
                        "?"
                    }));
                    break;
                case ActionType.Backup:
                    allowedParameters.Add(new CommandLineParameter("B", false, new[] { "Backup" }));
                    allowedParameters.Add(new CommandLineParameter("IpAddress", runsOnController, new[] { "IPAddress","ip" }));
                    allowedParameters.Add(new CommandLineParameter("KopFileStorageDirectory", true, new[] { "kd" }));
                    allowedParameters.Add(new CommandLineParameter("ProjectBackupDirectory", false, new[] { "pd" }));
                    allowedParameters.Add(new CommandLineParameter(UserArgument));
                    allowedParameters.Add(new CommandLineParameter(NetworkPasswordArgument));
                    allowedParameters.Add(new CommandLineParameter("HistoryCount"));
                    allowedParameters.Add(new CommandLineParameter("DefaultLogPath"));
                    allowedParameters.Add(new CommandLineParameter("ao"));
                    allowedParameters.Add(new CommandLineParameter("sh"));
                    allowedParameters.Add(new CommandLineParameter("so"));
                    allowedParameters.Add(new CommandLineParameter("sr"));
                    allowedParameters.Add(new CommandLineParameter("silent", true, new[] { "s" }));
                    allowedParameters.Add(new CommandLineParameter("us"));
                    // The four backup modes of BackupManagerConfiguration.BackupMode are accepted
                    // under their names and their short aliases.
                    allowedParameters.Add(new CommandLineParameter("Auto", true, new[]{"ba"}));
                    allowedParameters.Add(new CommandLineParameter("Prepare", true, new[] { "bp" }));
                    allowedParameters.Add(new CommandLineParameter("Commit", true, new[] { "bc" }));
                    allowedParameters.Add(new CommandLineParameter("Cleanup", true, new[] { "bd" }));
                    allowedParameters.Add(new CommandLineParameter("CreateDateTimeDirectory", true, new[] { "cd" }));
                    allowedParameters.Add(new CommandLineParameter("LogPath"));
                    allowedParameters.Add(new CommandLineParameter("KrcPassword", true, new[] { "kpw" }));
                    allowedParameters.Add(new CommandLineParameter("KrcAdmin", true, new[] { "ka" }));
                    break;
                case ActionType.Restore:
                    // Restore is refused off-controller before any list is built, so no
                    // per-parameter check runs in that case.
                    if (!runsOnController)
                    {
                        LogHelper.WriteError("Parameter -R is not allowed in this scope");
                        throw new CommandLineArgumentException("Restore just runs on controller.");
                    }
                    allowedParameters.Add(new CommandLineParameter("R", false, new[] { "Restore" }));
                    allowedParameters.Add(new CommandLineParameter("ao"));
                    allowedParameters.Add(new CommandLineParameter("sh"));
                    allowedParameters.Add(new CommandLineParameter("so"));
                    allowedParameters.Add(new CommandLineParameter("sr"));
                    allowedParameters.Add(new CommandLineParameter("DoActivation", true, new[] { "da" }));
                    allowedParameters.Add(new CommandLineParameter("LogPath"));
                    break;
                case ActionType.Init:
                    allowedParameters.Add(new CommandLineParameter("I", false, new[] { "Init" }));
                    allowedParameters.Add(new CommandLineParameter("IpAddress", runsOnController, new[] { "IPAddress", "ip" }));
                    // No aliases are listed here, so hc is not accepted in the init scope even
                    // though the configuration property declares it.
                    allowedParameters.Add(new CommandLineParameter("HistoryCount", true, new string[] { }));
                    allowedParameters.Add(new CommandLineParameter("KopFileStorageDirectory", true, new [] { "kd" }));
                    allowedParameters.Add(new CommandLineParameter("ProjectBackupDirectory", true, new[] { "pd" }));
                    allowedParameters.Add(new CommandLineParameter("KrcPassword", true, new[] { "kpw" }));
                    allowedParameters.Add(new CommandLineParameter("KrcAdmin", true, new[] { "ka" }));
                    break;
                // Setup accepts only its own switch, plus -w.
                case ActionType.Setup: 
                    allowedParameters.Add(new CommandLineParameter("S", false, new[] { "Setup" }));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The -w switch is added to every scope that reaches this point.
            allowedParameters.Add(new CommandLineParameter("w", true, new string[] { }));

            return allowedParameters;
        }

        /// <summary>
        /// Presence is tested first by the entry's name and then by each alias, all with ordinal,
        /// case-sensitive comparison. It throws only when nothing matched and IsOptional is false,
        /// for example an entry for ProjectBackupDirectory when neither that key nor pd is present.
        /// </summary>
        private static void IsMandatoryParameterPresent(CommandLineParameter allowedParameter,
            ICollection<string> usedParameters)
        {
            var isPresent = usedParameters.Any(usedParameter => string.CompareOrdinal(allowedParameter.Name, usedParameter) == 0);
            if (!isPresent)
            {
                foreach (var alias in allowedParameter.Aliases)
                {
                    isPresent |= usedParameters.Any(usedParameter => string.CompareOrdinal(alias, usedParameter) == 0);
                }
            }

            if (!isPresent && !allowedParameter.IsOptional)
            {
                LogHelper.WriteError("Parameter '{0}' is mandatory in this scope, but not used!",allowedParameter.Name);
                throw new CommandLineArgumentException("Parameter '" + allowedParameter.Name + "' is mandatory in this scope, but not used!");
            }
        }

        /// <summary>
        /// Returns on the first entry whose name or any alias matches ordinally; case counts, so IP
        /// matches none of IpAddress, IPAddress or ip and is rejected.
        /// </summary>
        private static bool IsUsedParameterAllowed(string usedParameter, List<CommandLineParameter> allowedParameters)
        {
            foreach (var allowedParameter in allowedParameters)
            {
                if (string.CompareOrdinal(allowedParameter.Name, usedParameter) == 0)
                {
                    return true;
                }

                if (allowedParameter.Aliases.Any(alias => string.CompareOrdinal(alias, usedParameter) == 0))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
