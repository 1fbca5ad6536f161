namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO;

    using InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

    using InspectionCore.VersionIndependent.Contracts.Operation;

    using Syritia.ObjectStore;

    using OperationContracts;

    /// <summary>
    /// The class to convert a project.
    /// </summary>
    public class ProjectConverter : IProjectConverter
    {
        private readonly List<string> createdTempFiles;

        private readonly IFileSystemAccess fileSystemAccess;

        private readonly IInspectionLogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectConverter"/> class.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="logger">The logger.</param>
        public ProjectConverter(IFileSystemAccess fileSystemAccess, IInspectionLogger logger)
        {
            this.fileSystemAccess = fileSystemAccess;
            this.logger = logger;
            this.createdTempFiles = new List<string>();
        }

        /// <summary>
        /// Creates a temporary project file from an asz file.
        /// </summary>
        /// <param name="readOnlyObjectStore">The read only object store.</param>
        /// <param name="projectFilePath">The source project file path.</param>
        /// <param name="tempDirectory">The temporary project directory path.</param>
        /// <param name="inspectionLogger">The inspection logger.</param>
        /// <returns>The temporary project file.</returns>
        public string CreateWvsFromAsz(IReadOnlyObjectStore readOnlyObjectStore, string projectFilePath, string tempDirectory, IInspectionLogger inspectionLogger)
        {
            // Matching is case-insensitive, so ".ASZ" also converts; any other file is returned
            // unchanged and nothing is recorded for deletion.
            if (!projectFilePath.EndsWith(".asz", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                return projectFilePath;
            }

            inspectionLogger.WriteInfo("Create wvs From asz {0}".FormatInvariant(projectFilePath));

            // A new GUID name keeps each copy distinct, so converting the same archive twice, or
            // two archives with one name, never overwrites an earlier copy.
            var tempFileName = "{0}{1}".FormatInvariant(Guid.NewGuid(), ".asz");
            var tempProjectFileName = Path.Combine(tempDirectory, tempFileName);
            this.fileSystemAccess.Copy(projectFilePath, tempProjectFileName);
            // Each path is recorded as soon as it may exist, so DeleteCreatedFiles can clean up
            // even when a later step throws.
            this.createdTempFiles.Add(tempProjectFileName);

            // open the solution so the path of the wvs will be resolved into absolutePath.
            // fallback ist to copy the afs to same directory as the wvs
            readOnlyObjectStore.Solution.Open(tempProjectFileName);
            // Opening and closing the copied archive is what makes the working file appear beside
            // it; the check below depends on this step running first.
            readOnlyObjectStore.Solution.Close();

            // Check for wvs project
            var tempWorkingProjectFileName = Path.ChangeExtension(tempProjectFileName, "wvs");
            // The working file path is recorded before its existence is known, so deletion may be
            // tried on a file that was never created.
            this.createdTempFiles.Add(tempWorkingProjectFileName);

            if (!this.fileSystemAccess.FileExists(tempWorkingProjectFileName))
            {
                // Check for afs project --> legacy 
                var asConfigFilePath = Path.ChangeExtension(tempProjectFileName, "afs");
                // When no wvs was produced, the afs beside the copy is copied under the wvs name,
                // so callers always get a path ending in wvs.
                this.fileSystemAccess.Copy(asConfigFilePath, tempWorkingProjectFileName);
                this.createdTempFiles.Add(asConfigFilePath);
            }

            inspectionLogger.WriteInfo("Created working file '{0}' from '{1}'".FormatInvariant(tempWorkingProjectFileName, projectFilePath));

            return tempWorkingProjectFileName;
        }

        /// <summary>
        /// Deletes all temporary project files.
        /// </summary>
        public void DeleteCreatedFiles()
        {
            foreach (var tempFile in this.createdTempFiles)
            {
                try
                {
                    // Each delete is wrapped on its own, so one failure is logged and the rest are
                    // still tried. The list is not cleared afterwards, so a second call tries the
                    // same paths again.
                    this.fileSystemAccess.DeleteFile(tempFile, true);
                }
                catch (Exception e)
                {
                    this.logger.WriteError(e, "Could not delete file '{0}'".FormatInvariant(tempFile));
                }
            }
        }
    }
}
