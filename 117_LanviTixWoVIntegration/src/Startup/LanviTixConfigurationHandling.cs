/*
 * Adapts the automation framework's configuration file handling to a named simulation environment.
 * It uses a fixed main config file name, computes the config folder and user config path once, and
 * filters the per-component config files. GetFiles replaces the base directory listing with
 * candidates of the form "<prefix>.exe.<component>.config". Files with the environment prefix take
 * precedence over files with the fallback application prefix, and fallback files for ignored
 * components are skipped. Every property setter throws NotSupportedException, so all values come
 * from this code.
 */
using Landalia.Logging;

namespace LanviTix.WoVIntegration.Startup
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using BelneVel.AFApplicationCore;

    public class LanviTixConfigurationHandling : ConfigurationHandling
    {
        private readonly string nameOfSimulationEnvironment;
        private string configFilesLocation;
        private string userConfigFile;

        /// <summary>
        /// Component names matched case-insensitively; only fallback-prefix files are filtered by
        /// this set, and environment-prefixed files are collected even for listed components.
        /// </summary>
        private readonly HashSet<string> componentsToIgnore = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
                                                                   {
                                                                       "Debugging",
                                                                       "Diagnostics",
                                                                       "Diagnostics.ViewModel",
                                                                       "Inspection",
                                                                       "InspectionCore",
                                                                       "InspectionFunctionApi",
                                                                       "ProjectAnalyzers",
                                                                       "ProjectAnalysis",
                                                                       "ProjectGenerator",
                                                                       "PropertyGridWrappers",
                                                                       "RuntimeTools",
                                                                       "Search",
                                                                       "Trace.Analysis",
                                                                       "Trace.Config",
                                                                       "TestServiceComponent",
                                                                       "UpdateManager",
                                                                       "Scripting.Fieldbus",
                                                                       "Scripting.Interactive",
                                                                       "Scripting.KrcOnline",
                                                                       "Scripting.MadaConfiguration",
                                                                       "Scripting.PartialProject",
                                                                       "Scripting.SafetyConfig",
                                                                       "Scripting.ToolsAndBases",
                                                                       "ScriptingComponent",
                                                                       "UpdaterComponent",
                                                                       "SignalConnection.ImportExportWizards",
                                                                       "ProjectMerge",
                                                                       "FieldBusMerge"
                                                                   };

        private readonly ILogger logger = LoggerFactory.GetLogger<LanviTixConfigurationHandling>();

        public LanviTixConfigurationHandling(string nameOfSimulationEnvironment)
        {
            this.nameOfSimulationEnvironment = nameOfSimulationEnvironment;
        }

        /// <summary>
        /// The name is fixed; because the setter throws, any attempt to change it fails at run
        /// time.
        /// </summary>
        public override string ConfigFileName
        {
            get
            {
                return "LanviTix.exe.config";
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public override string ConfigFilesLocation
        {
            get
            {
                // Computed on first read and then cached, so it reflects
                // TheApplication.ApplicationDataPath at that moment; later changes to that path
                // are not picked up.
                return this.configFilesLocation ?? (this.configFilesLocation = this.ComputeConfigFileLocation());
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override string UserConfigFile
        {
            get
            {
                // Cached in the same way from TheApplication.UserAppDataPath on first read.
                return this.userConfigFile ?? (this.userConfigFile = this.ComputeUserConfigPath());
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        protected override IEnumerable<string> GetFiles(string directory)
        {
            return this.GetCandidates(directory);
        }

        /// <summary>
        /// Goes two levels up from the application data path, then appends Application, the
        /// environment name and ConfigFiles with a trailing separator. If there is no parent, the
        /// empty fallback makes the result relative: Application\&lt;environment&gt;\ConfigFiles\.
        /// </summary>
        private string ComputeConfigFileLocation()
        {
            // LanviTixulator/Layered/Application/AppData/ -> LanviTixulator/Layered/Application/
            string lanviTixApplicationDirectory = Path.GetDirectoryName(Path.GetDirectoryName(TheApplication.ApplicationDataPath)) ?? string.Empty;
            return Path.Combine(
                lanviTixApplicationDirectory,
                "Application",
                this.nameOfSimulationEnvironment,
                "ConfigFiles" + Path.DirectorySeparatorChar);
        }

        private string ComputeUserConfigPath()
        {
            // LanviTixulator/Layered/User/<user>/AppData/Roaming/ -> LanviTixulator/Layered/User/<user>/AppData/
            string lanviTixUserAppDataDirectory = Path.GetDirectoryName(TheApplication.UserAppDataPath) ?? string.Empty;
            return Path.Combine(lanviTixUserAppDataDirectory, this.nameOfSimulationEnvironment, "user.config");
        }

        /// <summary>
        /// Keys are the component part of each file name, compared case-sensitively, and values are
        /// full paths. Only the values are returned, in no guaranteed order.
        /// Directory.EnumerateFiles throws if the directory does not exist.
        /// </summary>
        private IEnumerable<string> GetCandidates(string directory)
        {
            var result = new Dictionary<string, string>();

            foreach (string candidateFile in Directory.EnumerateFiles(directory, "*.config"))
            {
                var fileName = Path.GetFileNameWithoutExtension(candidateFile);
                if (fileName == null)
                {
                    continue;
                }

                // Needs ".exe." in the name; "LanviTix.exe.Trace.Config" splits into
                // "LanviTix" and "Trace.Config".
                var splits = fileName.Split(new[] { ".exe." }, StringSplitOptions.RemoveEmptyEntries);
                // The main config file is skipped here: "LanviTix.exe.config" loses its extension,
                // becomes "LanviTix.exe", and yields a single part.
                if (splits.Length < 2)
                {
                    this.logger.Trace($"Ignoring configuration file {candidateFile}");
                    continue;
                }

                var appNameFromFile = splits[0];
                // Remove is used instead of splits[1] so a second ".exe." survives:
                // "A.exe.B.exe.C" gives "B.exe.C". The 5 is the length of ".exe.".
                var extensionName = fileName.Remove(0, appNameFromFile.Length + 5); // remove ".exe."

                // Take LanviTix config files if they are there and fall back to the VcomWoV config files if not
                // This enables us to config WorkVisual specifically for our simulation cases and not rely on the defaults for WorkVisual
                if (appNameFromFile.Equals(this.nameOfSimulationEnvironment, StringComparison.OrdinalIgnoreCase))
                {
                    this.logger.Trace($"Collecting configuration file {candidateFile}");
                    // The indexer overwrites a fallback entry already stored for the same
                    // component, so the environment file wins whatever the enumeration order.
                    result[extensionName] = candidateFile;
                }

                // A fallback file is added only when no file is stored for the component yet and
                // the component is not ignored; for example, a fallback file for component
                // "Search" is always skipped.
                if (appNameFromFile.Equals("WorkVisual", StringComparison.OrdinalIgnoreCase) && !result.ContainsKey(extensionName) && this.IsRelevant(extensionName))
                {
                    this.logger.Trace($"Collecting work visual configuration file {candidateFile}");
                    result.Add(extensionName, candidateFile);
                }
            }

            return result.Values;
        }

        private bool IsRelevant(string componentName)
        {
            return !this.componentsToIgnore.Contains(componentName);
        }
    }
}
