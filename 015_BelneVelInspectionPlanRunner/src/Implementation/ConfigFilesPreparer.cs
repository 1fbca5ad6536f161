/*
 * Checks that a preparation info carries every path and name it needs, decides whether the config
 * folder at ApplicationConfigFilesLocation is out of date, and rebuilds a target folder from the
 * runner config files in the startup path plus the inspection function config files in the
 * functions folder. ConfigFilesMustBePrepared builds a fresh copy in a "Temp" subfolder of the
 * config location through CopyAllConfigFiles, lets HasNewConfigFilesToMerge compare it with the
 * live folder by file names, write times and MD5 hashes, and then deletes the Temp folder.
 * CopyAllConfigFiles first calls DeleteDirectoryFailSafe on its target and recreates it, so
 * copying to the live location replaces what was there. ApplicationInitializer.PrepareConfigFiles
 * calls CheckConfigFilePreparationInfo first, then this evaluation, then CopyAllConfigFiles on the
 * live location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using JetBrains.Annotations;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;

using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

using BelneVel.InspectionPlanRunner.DataContracts;
using BelneVel.InspectionPlanRunner.OperationContracts;


namespace BelneVel.InspectionPlanRunner.Implementation
{
    /// <summary>
    /// Provides functionality to check, evaluate and copy the configuration files of the inspection plan runner.
    /// </summary>
    /// <seealso cref="IConfigFilesPreparer" />
    public class ConfigFilesPreparer : IConfigFilesPreparer
    {
        /// <summary>
        /// Checks the configuration file preparation information.
        /// </summary>
        /// <param name="configFilesPreparationInfo">The configuration files preparation information.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns <c>true</c> if all values of the preparation information are set; otherwise <c>false</c>.
        /// </returns>
        public bool CheckConfigFilePreparationInfo(
            [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo,
            [NotNull] IInspectionLogger logger)
        {
            if (configFilesPreparationInfo == null)
            {
                throw new ArgumentNullException("configFilesPreparationInfo");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Every check runs even after an earlier one fails, so one call logs all missing
            // values; the result is false when any of the seven values is null or empty.
            bool hasErrors = false;

            if (string.IsNullOrEmpty(configFilesPreparationInfo.ApplicationConfigFilesLocation))
            {
                logger.WriteError("ApplicationConfigFilesLocation must not be null or empty.");
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(configFilesPreparationInfo.ApplicationDataPath))
            {
                logger.WriteError("ApplicationDataPath must not be null or empty.");
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(configFilesPreparationInfo.ApplicationStartupPath))
            {
                logger.WriteError("ApplicationStartupPath must not be null or empty.");
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(configFilesPreparationInfo.InspectionPlanRunnerName))
            {
                logger.WriteError("InspectionPlanRunnerName must not be null or empty.");
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(configFilesPreparationInfo.ProductName))
            {
                logger.WriteError("ProductName must not be null or empty.");
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(configFilesPreparationInfo.UserAppDataPath))
            {
                logger.WriteError("UserAppDataPath must not be null or empty.");
                hasErrors = true;
            }

            if (string.IsNullOrEmpty(configFilesPreparationInfo.InspectionFunctionsFolder))
            {
                logger.WriteError("InspectionFunctionsFolder must not be null or empty.");
                hasErrors = true;
            }

            return !hasErrors;
        }

        /// <summary>
        /// Evaluates whether the configuration files must be prepared.
        /// </summary>
        /// <param name="configFilesPreparationInfo">The configuration files preparation information.</param>
        /// <param name="fileSystemAccess">Provides access to the file system.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns <c>true</c> if there are new or changed config files; otherwise <c>false</c>.
        /// </returns>
        public bool ConfigFilesMustBePrepared(
            [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IInspectionLogger logger)
        {
            if (configFilesPreparationInfo == null)
            {
                throw new ArgumentNullException("configFilesPreparationInfo");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            logger.WriteInfo("Evaluation whether there are config files to be prepared.");

            // Temp lies inside the live config folder; the name comparison below only lists
            // top-level files, so the copies in Temp never count as files of the live folder.
            var tempConfigDirectoryInfo = new DirectoryInfo(Path.Combine(configFilesPreparationInfo.ApplicationConfigFilesLocation, "Temp"));

            bool mustBePrepared;

            try
            {
                mustBePrepared = HasNewConfigFilesToMerge(configFilesPreparationInfo, tempConfigDirectoryInfo, fileSystemAccess, logger);
            }
            catch (Exception exception)
            {
                // An exception here is logged and treated as "nothing to prepare", so the existing
                // config folder is left as it is.
                logger.WriteError(exception, "Evaluation whether there are new config files to be prepared caused unexpected error.");
                mustBePrepared = false;
            }
            finally
            {
                // Runs on every path, including when HasNewConfigFilesToMerge returned before
                // anything was copied to Temp.
                fileSystemAccess.DeleteDirectoryFailSafe(tempConfigDirectoryInfo.FullName, true);
            }

            logger.WriteInfo(mustBePrepared ? "Config files have to be prepared." : "It's not necessary to prepare config files.");

            return mustBePrepared;
        }

        /// <summary>
        /// Copies all configuration files to the given target path.
        /// </summary>
        /// <param name="configFilesPreparationInfo">The configuration files preparation information.</param>
        /// <param name="configFilesTargetPath">The target path of the configuration files.</param>
        /// <param name="fileSystemAccess">Provides access to the file system.</param>
        /// <param name="logger">LoggingManager.</param>
        /// <returns>
        /// Returns <c>true</c> if all config files could be copied; otherwise <c>false</c>.
        /// </returns>
        public bool CopyAllConfigFiles(
            [NotNull] ConfigFilesPreparationInfo configFilesPreparationInfo,
            [NotNull] string configFilesTargetPath,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IInspectionLogger logger)
        {
            if (configFilesPreparationInfo == null)
            {
                throw new ArgumentNullException("configFilesPreparationInfo");
            }

            if (string.IsNullOrEmpty(configFilesTargetPath))
            {
                throw new ArgumentException("Value cannot be null or empty.", "configFilesTargetPath");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            try
            {
                logger.WriteInfo("Copy all config files to '" + configFilesTargetPath + "'.");

                // Runner files must be copied first: CopyConfigFile empties and recreates the
                // target, which would remove any function config files copied before it.
                CopyConfigFile(
                    configFilesTargetPath,
                    configFilesPreparationInfo.ApplicationStartupPath,
                    configFilesPreparationInfo.RunnerConfigFileName,
                    configFilesPreparationInfo.InspectionPlanRunnerConfigFileNamePattern,
                    fileSystemAccess,
                    logger);

                CopyInspectionFunctionConfigFiles(
                    configFilesTargetPath,
                    configFilesPreparationInfo.ProductName,
                    configFilesPreparationInfo.InspectionPlanRunnerName,
                    configFilesPreparationInfo.InspectionFunctionsConfigFileNamePattern,
                    configFilesPreparationInfo.InspectionFunctionsFolder,
                    fileSystemAccess,
                    logger);

                logger.WriteInfo("Config files have been copied to '" + configFilesTargetPath + "'.");
            }
            catch (Exception exception)
            {
                string message = string.IsNullOrEmpty(configFilesTargetPath)
                    ? "Configuration files could not be copied without errors."
                    : "Configuration files could not be copied to '" + configFilesTargetPath + "' without errors.";

                logger.WriteError(exception, exception.Message + ". " + message);
                // Any exception from either step, including the ArgumentException CopyIfExisting
                // throws for a missing source, ends here as false; files already copied stay in
                // the target.
                return false;
            }

            return true;
        }


        #region Helper

        /// <summary>
        /// Reads through a 1 MiB buffer and returns the 16-byte hash as BitConverter text, hex byte
        /// pairs joined by hyphens; two files are equal for the caller when these strings match.
        /// </summary>
        private static string GetMd5Hash(FileInfo fileInfo)
        {
            using (var stream = new BufferedStream(fileInfo.OpenRead(), 1048576))
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(stream);
                    return BitConverter.ToString(hash);
                }
            }
        }

        /// <summary>
        /// Empties and recreates the target, copies every top-level startup file that matches the
        /// runner pattern under its own name, then copies the single runner config file.
        /// </summary>
        private static void CopyConfigFile(
            string configFilesTarget,
            string applicationStartupPath,
            string configFileName,
            string inspectionPlanRunnerConfigFileNamePattern,
            IFileSystemAccess fileSystemAccess,
            IInspectionLogger logger)
        {
            fileSystemAccess.DeleteDirectoryFailSafe(configFilesTarget, true);
            fileSystemAccess.CreateDirectory(configFilesTarget);

            foreach (string configFile in fileSystemAccess.GetFiles(applicationStartupPath, inspectionPlanRunnerConfigFileNamePattern, SearchOption.TopDirectoryOnly))
            {
                CopyIfExisting(configFile, configFilesTarget, fileSystemAccess, logger);
            }

            string sourceConfigFilePath = Path.Combine(applicationStartupPath, configFileName);
            // The target name always comes from the plain config file, so a backup is stored
            // without its ".bak" ending; with RunnerConfigFileName "R.config", "R.config.bak" is
            // copied to the target as "R.config".
            string targetConfigFilePath = Path.Combine(configFilesTarget, Path.GetFileName(sourceConfigFilePath));

            // A backup of the config file takes precedence over the config file itself.
            string backupConfigFilePath = "{0}.bak".FormatInvariant(sourceConfigFilePath);
            if (fileSystemAccess.FileExists(backupConfigFilePath))
            {
                CopyIfExisting(backupConfigFilePath, targetConfigFilePath, fileSystemAccess, logger);
                return;
            }

            // When neither the backup nor the file exists, CopyIfExisting throws and
            // CopyAllConfigFiles returns false.
            CopyIfExisting(sourceConfigFilePath, targetConfigFilePath, fileSystemAccess, logger);
        }

        /// <summary>
        /// Throws instead of skipping when the source is missing. targetPath may be an existing
        /// directory, in which case the file keeps its source name, or else a full file path whose
        /// parent directory is created on demand.
        /// </summary>
        private static void CopyIfExisting(string sourcePath, string targetPath, IFileSystemAccess fileSystemAccess, IInspectionLogger logger)
        {
            if (!fileSystemAccess.FileExists(sourcePath))
            {
                throw new ArgumentException("The file in the given source path does not exist.", "sourcePath");
            }

            string targetDirectory;

            if (fileSystemAccess.DirectoryExists(targetPath))
            {
                targetDirectory = targetPath;
                targetPath = Path.Combine(targetPath, Path.GetFileName(sourcePath));
            }
            else
            {
                targetDirectory = Path.GetDirectoryName(targetPath);
                // Path.GetDirectoryName returns null for a root path, which has no parent to
                // create.
                if (targetDirectory == null)
                {
                    throw new InvalidOperationException("Target path should not be null.");
                }
            }

            if (!fileSystemAccess.DirectoryExists(targetDirectory))
            {
                fileSystemAccess.CreateDirectory(targetDirectory);
            }

            logger.WriteInfo("Copy '{0}' to '{1}'".FormatInvariant(sourcePath, targetPath));
            fileSystemAccess.Copy(sourcePath, targetPath);
        }

        private static void CopyInspectionFunctionConfigFiles(
            string configFilesTarget,
            string productName,
            string inspectionPlanRunnerName,
            string inspectionFunctionsConfigFileNamePattern,
            string inspectionFunctionsFolder,
            IFileSystemAccess fileSystemAccess,
            IInspectionLogger logger)
        {
            // With no functions folder only the runner files end up in the target.
            if (string.IsNullOrEmpty(inspectionFunctionsFolder))
            {
                return;
            }

            // Reads the folder through DirectoryInfo; a folder that does not exist raises
            // DirectoryNotFoundException, which CopyAllConfigFiles logs and turns into false.
            IEnumerable<string> configFileNames = new DirectoryInfo(inspectionFunctionsFolder)
                .GetFiles(inspectionFunctionsConfigFileNamePattern, SearchOption.TopDirectoryOnly)
                .Select(file => file.Name);

            if (!configFileNames.Any())
            {
                return;
            }

            // Maps the config file names of the product to the config file names of the inspection plan runner.
            var configFileNameMapping = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key, so repeats are removed first.
            foreach (string configFileName in configFileNames.Distinct())
            {
                // For example, with product "WorkVisual" and runner
                // "BelneVel.InspectionPlanRunner", "Fn.WorkVisual.exe.config" becomes
                // "Fn.BelneVel.InspectionPlanRunner.exe.config".
                configFileNameMapping.Add(
                    configFileName,
                    configFileName.Replace("{0}.exe".FormatInvariant(productName), "{0}.exe".FormatInvariant(inspectionPlanRunnerName)));
            }

            foreach (KeyValuePair<string, string> mapping in configFileNameMapping)
            {
                string sourcePath = Path.Combine(inspectionFunctionsFolder, mapping.Key);
                string targetPath = Path.Combine(configFilesTarget, Path.GetFileName(mapping.Value));

                // The source keeps the product file name in the functions folder, while the target
                // uses the mapped runner name in the config folder.
                CopyIfExisting(sourcePath, targetPath, fileSystemAccess, logger);
            }
        }

        /// <summary>
        /// Returns true when the live config folder is missing or when a fresh copy in Temp differs
        /// from it; returns false when the fresh copy cannot be made or nothing differs.
        /// </summary>
        private bool HasNewConfigFilesToMerge(
            ConfigFilesPreparationInfo configFilesPreparationInfo,
            DirectoryInfo tempConfigDirectoryInfo,
            IFileSystemAccess fileSystemAccess,
            IInspectionLogger logger)
        {
            var configDirectoryInfo = new DirectoryInfo(configFilesPreparationInfo.ApplicationConfigFilesLocation);
            if (!configDirectoryInfo.Exists)
            {
                return true;
            }

            // This fills Temp with the files the live folder would hold if it were prepared now; a
            // failed copy counts as no change.
            if (!CopyAllConfigFiles(configFilesPreparationInfo, tempConfigDirectoryInfo.FullName, fileSystemAccess, logger))
            {
                return false;
            }

            // Names are lowercased so a change only in casing is not seen as a new or removed
            // file.
            List<string> tempConfigFileNames = tempConfigDirectoryInfo.GetFiles("*.config").Select(x => x.Name.ToLowerInvariant()).ToList();
            List<string> configFileNames = configDirectoryInfo.GetFiles("*.config").Select(x => x.Name.ToLowerInvariant()).ToList();

            // A name in one set but not the other means a file was added or removed, e.g. a new
            // function config file in the functions folder shows up only in Temp.
            bool configFileSetDiffers = tempConfigFileNames.Except(configFileNames).Any() || configFileNames.Except(tempConfigFileNames).Any();
            if (configFileSetDiffers)
            {
                return true;
            }

            string runnerConfigFilePath = Path.Combine(configFilesPreparationInfo.ApplicationConfigFilesLocation, configFilesPreparationInfo.RunnerConfigFileName);
            var runnerConfigFileInfo = new FileInfo(runnerConfigFilePath);

            // Only files matching the runner pattern and the runner config file itself are
            // compared in detail; other function config files take part only in the name
            // comparison above.
            List<FileInfo> configFiles = configDirectoryInfo.GetFiles(configFilesPreparationInfo.InspectionPlanRunnerConfigFileNamePattern, SearchOption.TopDirectoryOnly).ToList();
            configFiles.AddRange(configDirectoryInfo.GetFiles(configFilesPreparationInfo.RunnerConfigFileName));

            foreach (FileInfo configFile in configFiles)
            {
                // The counterpart is looked up in the Temp subfolder next to the live file, which
                // is the folder filled by the copy above.
                var tempConfigFile = new FileInfo(Path.Combine(fileSystemAccess.GetDirectoryName(configFile.FullName), "Temp\\" + configFile.Name));

                // A missing counterpart, or a fresh copy written later than the live runner config
                // file, counts as a change.
                if (!tempConfigFile.Exists || tempConfigFile.LastWriteTime > runnerConfigFileInfo.LastWriteTime)
                {
                    return true;
                }

                // The runner config file itself is judged only by the time check; the other files
                // are compared by content hash, with names matched ignoring case.
                if (!string.Equals(configFilesPreparationInfo.RunnerConfigFileName, tempConfigFile.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    string tempConfigFileHash = GetMd5Hash(tempConfigFile);
                    string configFileHash = GetMd5Hash(configFile);

                    if (configFileHash != tempConfigFileHash)
                    {
                        return true;
                    }
                }
            }

            // Same file names, no newer copy and equal hashes: the live folder is kept.
            return false;
        }

        #endregion
    }
}
