/*
 * Reads, writes and deletes inspection plan configuration files in a local directory. Existence
 * checks, directory listing and deletion go through the injected IFileSystemAccess, while reading
 * and writing open FileStream objects directly. Loading hands the stream to DataAccessHelper.Load,
 * which deserializes it with DataContractSerializer. Saving serializes with DataContractSerializer
 * in SaveCore. Deleting and loading report failure through a return value plus a log entry,
 * whereas saving logs and then throws SavingConfigurationFailedException. LoadInspectionPlans
 * calls LoadInspectionPlan once for each XML file in a folder and skips files ending in
 * "_Result.xml".
 */
namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;

    /// <summary>
    /// Data Access for Configuration Files
    /// </summary>  
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IConfigurationDataAccess" />
    public class ConfigurationDataAccess : IConfigurationDataAccess
    {
        /// <summary>
        /// Used only for FileExists, DirectoryExists, GetFiles and DeleteFile; the actual reads and
        /// writes bypass it and use System.IO directly.
        /// </summary>
        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// Receives every warning and error from this class, including those raised inside
        /// DataAccessHelper.Load and SaveCore, which get it passed in.
        /// </summary>
        private readonly IInspectionLogger inspectionLogger;

        /// <summary>Initializes a new instance of the <see cref="ConfigurationDataAccess"/> class.</summary>
        /// <param name="fileSystemAccess">An instance of <see cref="IFileSystemAccess" /></param>
        /// <param name="inspectionLogger">The inspection logger.</param>
        /// <exception cref="ArgumentNullException">
        /// fileSystemAccess
        /// or
        /// inspectionLogger
        /// </exception>
        public ConfigurationDataAccess([NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IInspectionLogger inspectionLogger)
        {
            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            // Both dependencies are checked before either is stored, so an instance never holds a
            // null collaborator.
            this.fileSystemAccess = fileSystemAccess;
            this.inspectionLogger = inspectionLogger;
        }

        /// <summary>Saves the inspection plan.</summary>
        /// <param name="inspectionPlanConfiguration">The inspection plan configuration.</param>
        /// <param name="inspectionPlanFullPath">The inspection plan full path to save</param>
        /// <exception cref="ArgumentNullException">inspectionPlanConfiguration</exception>
        /// <exception cref="ArgumentException">Path must not be null or empty - inspectionPlanFullPath</exception>
        /// <exception cref="SavingConfigurationFailedException">Configuration ' + Name + ' could not be saved.</exception>
        public void SaveInspectionPlan(InspectionPlanConfiguration inspectionPlanConfiguration, string inspectionPlanFullPath)
        {
            if (inspectionPlanConfiguration == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanConfiguration));
            }

            if (string.IsNullOrEmpty(inspectionPlanFullPath))
            {
                throw new ArgumentException("Path must not be null or empty", nameof(inspectionPlanFullPath));
            }

            // Unlike delete and load, this path does not swallow failures: SaveCore logs the error
            // and then throws, so callers must handle SavingConfigurationFailedException.
            SaveCore(inspectionPlanConfiguration, inspectionPlanFullPath, this.inspectionLogger);
        }

        /// <summary>Deletes the inspection plan.</summary>
        /// <param name="inspectionPlanName"> inspectionPlanName</param>
        /// <param name="inspectionPlanFileName"> inspectionPlanFileName</param>
        /// <param name="inspectionPlansDirectoryPath">inspectionPlansDirectoryPath</param>
        /// <returns>True if the plan could be deleted; otherwise false</returns>
        /// <exception cref="System.ArgumentException">Argument is null or empty - inspectionPlanName
        /// or
        /// Argument is null or empty - inspectionPlanFileName
        /// or
        /// Argument is null or empty - inspectionPlansDirectoryPath</exception>
        public bool DeleteInspectionPlan([NotNull] string inspectionPlanName, [NotNull] string inspectionPlanFileName, [NotNull] string inspectionPlansDirectoryPath)
        {
            // The plan name is only used to build the error message; the file to delete is found
            // from the file name and directory alone.
            if (string.IsNullOrEmpty(inspectionPlanName))
            {
                throw new ArgumentException("Argument is null or empty", nameof(inspectionPlanName));
            }

            if (string.IsNullOrEmpty(inspectionPlanFileName))
            {
                throw new ArgumentException("Argument is null or empty", nameof(inspectionPlanFileName));
            }

            if (string.IsNullOrEmpty(inspectionPlansDirectoryPath))
            {
                throw new ArgumentException("Argument is null or empty", nameof(inspectionPlansDirectoryPath));
            }

            try
            {
                // For example, directory "D:\Plans" and file name "Line1" give
                // "D:\Plans\Line1.xml"; "Line1.cfg" keeps its own extension and gives
                // "D:\Plans\Line1.cfg".
                string fileFullPath = GetFileFullPath(inspectionPlansDirectoryPath, inspectionPlanFileName);
                if (!this.fileSystemAccess.FileExists(fileFullPath))
                {
                    // A file that is already missing counts as "not deleted" and is returned as
                    // false without any log entry.
                    return false;
                }

                this.fileSystemAccess.DeleteFile(fileFullPath);
            }
            catch (Exception ex)
            {
                // Any exception from building the path, checking existence or deleting ends here,
                // is logged with the plan name and turns into a false result instead of
                // propagating.
                var errorMessage = "Inspection plan '{0}' could not be deleted.".FormatInvariant(inspectionPlanName);

                this.inspectionLogger.WriteError(ex, errorMessage);

                return false;
            }

            return true;
        }

        /// <summary>Loads the inspection plan.</summary>
        /// <param name="inspectionPlanFullPath">The inspection plan full path.</param>
        /// <returns>
        /// A deserialized <see cref="InspectionPlanConfiguration" />
        /// </returns>
        /// <exception cref="System.ArgumentException">Argument is null or empty - inspectionPlanFullPath</exception>
        public DeserializationResult LoadInspectionPlan([NotNull] string inspectionPlanFullPath)
        {
            if (string.IsNullOrEmpty(inspectionPlanFullPath))
            {
                throw new ArgumentException("Argument is null or empty", nameof(inspectionPlanFullPath));
            }

            // Built once up front so the null-result branch and the catch branch log the same
            // text.
            string errorMessage = "Error occurred during deserialization of inspection plan file '{0}'.".FormatInvariant(inspectionPlanFullPath);

            try
            {
                var deserializationResult = new DeserializationResult();

                if (!this.fileSystemAccess.FileExists(inspectionPlanFullPath))
                {
                    this.inspectionLogger.WriteWarning(
                        "Inspection plan file '{0}' does not exist.".FormatInvariant(inspectionPlanFullPath));

                    // This early result has ErrorType set but no FileName, unlike the results
                    // returned further down.
                    return new DeserializationResult { ErrorType = DeserializationErrorType.InspectionPlanFileNotFound };
                }

                // The file is opened with File.OpenRead rather than through fileSystemAccess, so a
                // mocked file system still leads to a real disk read here.
                using (FileStream fileStream = File.OpenRead(inspectionPlanFullPath))
                {
                    // DataAccessHelper.Load rewinds the stream to position 0. It returns null
                    // after logging its own error if deserialization fails, so that case produces
                    // both an error and the warning below.
                    deserializationResult.InspectionPlanConfiguration = DataAccessHelper.Load(fileStream, this.inspectionLogger);

                    if (deserializationResult.InspectionPlanConfiguration == null)
                    {
                        deserializationResult.ErrorType = DeserializationErrorType.DeserializationFailed;
                        this.inspectionLogger.WriteWarning(errorMessage);
                    }
                }

                // FileName is set on success and on the null-configuration failure alike; for
                // example, "D:\Plans\Line1.xml" yields "Line1.xml".
                deserializationResult.FileName = new FileInfo(inspectionPlanFullPath).Name;
                return deserializationResult;
            }
            catch (Exception ex)
            {
                this.inspectionLogger.WriteError(ex, errorMessage);
                // Exceptions such as an I/O error while opening become a DeserializationFailed
                // result without a FileName, rather than being rethrown.
                return new DeserializationResult { ErrorType = DeserializationErrorType.DeserializationFailed };
            }
        }

        /// <summary>Loads the inspection plans.</summary>
        /// <param name="inspectionPlansDirectoryPath">The inspection plans directory path.</param>
        /// <returns>List of <see cref="InspectionPlanConfiguration" /></returns>
        /// <exception cref="System.ArgumentException">Argument is null or empty - inspectionPlansDirectoryPath</exception>
        public IList<DeserializationResult> LoadInspectionPlans([NotNull] string inspectionPlansDirectoryPath)
        {
            if (string.IsNullOrEmpty(inspectionPlansDirectoryPath))
            {
                throw new ArgumentException("Argument is null or empty", nameof(inspectionPlansDirectoryPath));
            }

            var inspectionPlans = new List<DeserializationResult>();
            try
            {
                if (!this.fileSystemAccess.DirectoryExists(inspectionPlansDirectoryPath))
                {
                    string errorMessage = "Inspection plans folder '{0}' does not exist.".FormatInvariant(inspectionPlansDirectoryPath);
                    this.inspectionLogger.WriteError(errorMessage);
                    // A missing folder yields an empty list and an error log entry, not an
                    // exception.
                    return inspectionPlans;
                }

                // The pattern "*.xml" is matched in the given folder only; subfolders are not
                // searched.
                string[] filePaths = this.fileSystemAccess.GetFiles(inspectionPlansDirectoryPath, "{0}{1}".FormatInvariant("*", ".xml"), SearchOption.TopDirectoryOnly);
                string globalResultFileName = "{0}_Result.xml";

                foreach (var filePath in filePaths)
                {
                    // Formatting the template with an empty string gives "_Result.xml". Comparing
                    // both sides lowercased skips files such as "Line1_Result.xml" or
                    // "LINE1_RESULT.XML" regardless of case.
                    if (filePath.ToLower().EndsWith(globalResultFileName.FormatInvariant(string.Empty).ToLower()))
                    {
                        continue;
                    }

                    // Each file that is not skipped adds one entry, including failed loads, which
                    // carry their ErrorType so callers can report them individually.
                    DeserializationResult inspectionPlan = LoadInspectionPlan(filePath);
                    if (inspectionPlan != null)
                    {
                        inspectionPlans.Add(inspectionPlan);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception part-way through the loop is logged, and the plans gathered so far
                // are still returned.
                this.inspectionLogger.WriteError(ex, "Inspection plans could not be loaded.");
            }

            return inspectionPlans;
        }

        /// <summary>
        /// Appends ".xml" only when the name has no extension at all, then joins it to the
        /// directory with Path.Combine.
        /// </summary>
        private static string GetFileFullPath(string inspectionPlansDirectoryPath, string inspectionPlanFileName)
        {
            if (string.IsNullOrEmpty(Path.GetExtension(inspectionPlanFileName)))
            {
                inspectionPlanFileName = "{0}{1}".FormatInvariant(inspectionPlanFileName, ".xml");
            }

            var fileFullPath = Path.Combine(inspectionPlansDirectoryPath, inspectionPlanFileName);
            return fileFullPath;
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one, so a save overwrites the
        /// previous plan at that path completely.
        /// </summary>
        private static void SaveCore(InspectionPlanConfiguration inspectionPlanConfiguration, string fileFullPath, IInspectionLogger inspectionLogger)
        {
            try
            {
                using (var inspectionPlanFileStream = new FileStream(fileFullPath, FileMode.Create))
                {
                    // The writer is disposed inside the stream's using block, so serialized
                    // content is flushed before the file stream closes.
                    using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateTextWriter(inspectionPlanFileStream))
                    {
                        var serializer = new DataContractSerializer(typeof(InspectionPlanConfiguration));

                        serializer.WriteObject(writer, inspectionPlanConfiguration);
                    }
                }
            }
            catch (Exception ex)
            {
                // The plan name identifies the failure in the log. The original exception is kept
                // as the inner exception of the one thrown next.
                string errorMessage = "Inspection plan '{0}' could not be saved.".FormatInvariant(inspectionPlanConfiguration.Name);

                inspectionLogger.WriteError(ex, errorMessage);
                throw new Contracts.Data.Exceptions.SavingConfigurationFailedException(errorMessage, ex);
            }
        }
    }
}
