using System;
using System.IO;
using System.Reflection;
using System.Globalization;
using JetBrains.Annotations;

using Syritia.Components;

using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;

using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

using ApplicationPaths = Syritia.Components.ApplicationPaths;

using BelneVel.InspectionPlanRunner.DataContracts;
using BelneVel.InspectionPlanRunner.OperationContracts;


namespace BelneVel.InspectionPlanRunner.Implementation
{
    /// <summary>
    /// Provides functionality to initialize the inspection plan runner application.
    /// </summary>
    /// <seealso cref="IApplicationInitializer" />
    public class ApplicationInitializer : IApplicationInitializer
    {
        /// <summary>
        /// Creates the initialized application information.
        /// </summary>
        /// <param name="runnerParameters">The runner parameters.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns initialized ApplicationInformation.
        /// </returns>
        public ConfigFilesPreparationInfo CreateInitializedConfigFilesPreparationInfo(
            [NotNull] RunnerParameters runnerParameters,
            [NotNull] IInspectionLogger logger)
        {
            if (runnerParameters == null)
            {
                throw new ArgumentNullException("runnerParameters");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            logger.WriteInfo("Create initialized information object to prepare the configuration files.");

            // The attributes are read from this assembly, so the title and product of the runner
            // decide the folder names and the file name mapping.
            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            // Get the product name and inspection plan runner name with the values in the assembly attributes
            string defaultAssemblyTitle = GetAttributeValue<AssemblyTitleAttribute>(currentAssembly, info => info.Title, "InspectionPlanRunner");
            // The runner name is always the title with the "BelneVel." prefix. With the default
            // title this gives "BelneVel.InspectionPlanRunner", and that string replaces the
            // product name when function config file names are mapped.
            string inspectionPlanRunnerName = "BelneVel." + defaultAssemblyTitle;

            const string DefaultAssemblyProduct = "WorkVisual";
            // If the assembly has no product attribute, the product name falls back to
            // "WorkVisual". This value is searched for as "WorkVisual.exe" inside inspection
            // function config file names.
            string productName = GetAttributeValue<AssemblyProductAttribute>(currentAssembly, info => info.Product, DefaultAssemblyProduct);

            var configFilesPreparationInfo = new ConfigFilesPreparationInfo
            {
                ProductName = productName,
                InspectionPlanRunnerName = inspectionPlanRunnerName,
                ApplicationDataPath = Path.Combine(ApplicationPaths.ApplicationDataPath, defaultAssemblyTitle)
            };

            // A non-empty merge folder from the runner parameters overrides the default location.
            // Otherwise the files go to "ConfigFiles" under the application data path. An empty
            // string counts as not set.
            configFilesPreparationInfo.ApplicationConfigFilesLocation = !string.IsNullOrEmpty(runnerParameters.ConfigurationMergeFolder)
                ? runnerParameters.ConfigurationMergeFolder // configUpdateFolder is the temp Folder from the RunnerParameters!
                : Path.Combine(configFilesPreparationInfo.ApplicationDataPath, "ConfigFiles"); // This is where the merged files are stored. Should always be written!

            // BaseDirectory is the folder the runner was started from. The runner config files are
            // copied from here.
            configFilesPreparationInfo.ApplicationStartupPath = AppDomain.CurrentDomain.BaseDirectory;
            configFilesPreparationInfo.UserAppDataPath = Path.Combine(ApplicationPaths.UserAppDataPath, defaultAssemblyTitle);

            // This value is not checked here. A null or empty function folder is reported later by
            // CheckConfigFilePreparationInfo, which makes PrepareConfigFiles return false.
            configFilesPreparationInfo.InspectionFunctionsFolder = runnerParameters.FunctionFolderPath;

            logger.WriteInfo("Information object to prepare the configuration files has been created and initialized.");

            return configFilesPreparationInfo;
        }

        /// <summary>
        /// Prepares the configuration files.
        /// </summary>
        /// <param name="configFilesPreparationInfo">The configuration files preparation information.</param>
        /// <param name="configFilesPreparer">The configuration files preparer.</param>
        /// <param name="configFilesAreCopied">if set to <c>true</c> then the config files are copied.</param>
        /// <param name="fileSystemAccess">Provides access to the file system.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns <c>true</c> if config files are prepared; otherwise <c>false</c>.
        /// </returns>
        public bool PrepareConfigFiles(
            [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo,
            [NotNull] IConfigFilesPreparer configFilesPreparer,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IInspectionLogger logger,
            out bool configFilesAreCopied)
        {
            // The logger is checked first because it is used before the other arguments are
            // validated.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            logger.WriteInfo("Preparation of the configuration files.");

            // The out value must be assigned before any return. It stays false on every failure
            // path and when no copy is needed.
            configFilesAreCopied = false;

            if (configFilesPreparationInfo == null)
            {
                throw new ArgumentNullException("configFilesPreparationInfo");
            }

            if (configFilesPreparer == null)
            {
                throw new ArgumentNullException("configFilesPreparer");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            // Invalid paths stop the preparation before any directory is deleted or created.
            if (!configFilesPreparer.CheckConfigFilePreparationInfo(configFilesPreparationInfo, logger))
            {
                logger.WriteError("Configuration files could not be prepared. Preparation info has a least one invalid path.");
                return false;
            }

            // When the runner config file is missing at its target location, this counts as the
            // first merge. The copy then happens without comparing files, and the evaluation that
            // builds and deletes a "Temp" folder is skipped.
            bool firstTimeMerge = !fileSystemAccess.FileExists(configFilesPreparationInfo.InspectionPlanRunnerConfigFileFullPath);

            if (firstTimeMerge || configFilesPreparer.ConfigFilesMustBePrepared(configFilesPreparationInfo, fileSystemAccess, logger))
            {
                // CopyAllConfigFiles deletes the target folder and rebuilds it. A failure can
                // therefore leave the folder empty or only partly filled.
                if (!configFilesPreparer.CopyAllConfigFiles(configFilesPreparationInfo, configFilesPreparationInfo.ApplicationConfigFilesLocation, fileSystemAccess, logger))
                {
                    logger.WriteError("Configuration files could not be prepared without errors.");
                    return false;
                }

                // Set only after a successful copy, so callers can tell whether a merge of fresh
                // files is needed.
                configFilesAreCopied = true;
            }

            logger.WriteInfo("Configuration files have been prepared.");
            return true;
        }

        /// <summary>
        /// Creates the component framework.
        /// </summary>
        /// <param name="configFileFullPath">The configuration file full path.</param>
        /// <param name="userConfigFileFullPath">The user configuration file full path.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns the component framework.
        /// </returns>
        public SyritiaComponentFramework CreateComponentFramework(
            [NotNull] string configFileFullPath,
            [NotNull] string userConfigFileFullPath,
            [NotNull] IInspectionLogger logger)
        {
            if (String.IsNullOrEmpty(configFileFullPath))
            {
                throw new ArgumentException("Value cannot be null or empty.", "configFileFullPath");
            }

            if (String.IsNullOrEmpty(userConfigFileFullPath))
            {
                throw new ArgumentException("Value cannot be null or empty.", "userConfigFileFullPath");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            try
            {
                logger.WriteInfo("Create component framework.");
                // Both paths are logged so that a failed construction can be traced to the files
                // that were used.
                logger.WriteInfo("Used parameters: appConfigName = '" + configFileFullPath + "',  userConfigName = '" + userConfigFileFullPath + "'.");

                // The constructor takes both config files, so they must already be prepared before
                // this call.
                var result = new SyritiaComponentFramework(configFileFullPath, userConfigFileFullPath)
                {
                    UICulture = CultureInfo.CurrentUICulture,
                    UserInteractive = false // set to false as inspection functions may use the user interface 
                                            // and inspection plan runner uses the function - but not the option window!
                };


                return result;
            }
            catch (Exception exception)
            {
                // Exceptions are logged and turned into a null result. Callers must check for null
                // and not expect an exception.
                logger.WriteError(exception, "Component framework could not be created.");
            }

            return null;
        }

        /// <summary>
        /// Merges the config files.
        /// </summary>
        /// <param name="syritiaComponentFramework">The <see cref="SyritiaComponentFramework" />.</param>
        /// <param name="logger">Loggingmanager.</param>
        /// <returns>
        /// Returns <c>true</c> if config files could be merged by the <see cref="SyritiaComponentFramework" />; otherwise <c>false</c>.
        /// </returns>
        public bool MergeConfigFiles([NotNull] SyritiaComponentFramework syritiaComponentFramework, [NotNull] IInspectionLogger logger)
        {
            if (syritiaComponentFramework == null)
            {
                throw new ArgumentNullException("syritiaComponentFramework");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            try
            {
                logger.WriteInfo("Merge config files.");

                // Any exception from the merge is logged and reported as false instead of being
                // thrown.
                syritiaComponentFramework.MergeConfigFiles();

                return true;
            }
            catch (Exception exception)
            {
                logger.WriteError(exception, "Config files could not be merged.");
            }

            return false;
        }

        /// <summary>
        /// Initializes the component framework.
        /// </summary>
        /// <param name="syritiaComponentFramework">The <see cref="SyritiaComponentFramework" />.</param>
        /// <param name="inspectionFunctionsFolder">The inspection functions folder.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns <c>true</c> if the <see cref="SyritiaComponentFramework" /> could be initialized; otherwise <c>false</c>.
        /// </returns>
        public bool InitializeComponentFramework(
            [NotNull] SyritiaComponentFramework syritiaComponentFramework,
            [NotNull] string inspectionFunctionsFolder,
            [NotNull] IInspectionLogger logger)
        {
            if (syritiaComponentFramework == null)
            {
                throw new ArgumentNullException("syritiaComponentFramework");
            }

            if (String.IsNullOrEmpty(inspectionFunctionsFolder))
            {
                throw new ArgumentException("Value cannot be null or empty.", "inspectionFunctionsFolder");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            try
            {
                logger.WriteInfo("Initialize component framework.");

                // The resolver is registered only while Init runs. Plug-in assemblies that are
                // first requested after Init are not resolved from the functions folder by this
                // resolver.
                using (new InspectionFunctionAssemblyResolver(inspectionFunctionsFolder, logger))
                {
                    syritiaComponentFramework.Init();
                }

                return true;
            }
            catch (Exception exception)
            {
                logger.WriteError(exception, "Component framework could not be initialized.");
            }

            return false;
        }


        #region Helper

        /// <summary>
        /// Returns defaultResult when the assembly is null or has no attribute of this type.
        /// Otherwise it uses the first attribute found, without inherited ones.
        /// </summary>
        private static string GetAttributeValue<TAttr>(Assembly assembly, Func<TAttr, string> resolveFunc, string defaultResult = null)
            where TAttr : Attribute
        {
            if (assembly == default(Assembly))
            {
                return defaultResult;
            }

            object[] attributes = assembly.GetCustomAttributes(typeof(TAttr), false);
            if (attributes.Length != default(int))
            {
                return resolveFunc.Invoke((TAttr)attributes[0]);
            }

            return defaultResult;
        }

        #endregion
    }
}
