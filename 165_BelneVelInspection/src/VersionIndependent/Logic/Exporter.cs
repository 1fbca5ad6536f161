/*
 * Writes inspection plans to XML files in a destination folder and reports which target files
 * already exist. Each plan's export name is its name plus ".xml", built by
 * GetDefaultInspectionPlanExportFileName, and both GetExistingFiles and ExportInspectionPlans use
 * it so their checks and writes agree. ExportInspectionPlan recomputes the plan's checksum,
 * deletes or sidesteps an existing target, then saves through the plan provider and turns save
 * failures into a localized message. When a target exists and renaming is requested,
 * GenerateUniqueFileName asks the suffix enumerator for a free "Name (n)" among the folder's XML
 * files.
 */
#region

using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.Checksum;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace BelneVel.Inspection.VersionIndependent.Logic
{
    /// <summary>
    /// Defines the <see cref="Exporter" />
    /// </summary>
    public class Exporter : IExporter
    {
        #region Fields

        private readonly IInspectionPlanProvider inspectionPlanProvider;

        private readonly IFileSystemAccess fileSystemAccess;

        private readonly IInspectionLogger inspectionLogger;

        private readonly INameSuffixEnumerator nameSuffixEnumerator;

        /// <summary>
        /// Set by either constructor; the second one falls back to a default when given null, so it
        /// is never null after construction.
        /// </summary>
        private readonly IChecksumProvider checksumProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Exporter"/> class.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access</param>
        /// <param name="inspectionPlanProvider">The inspection plan provider</param>
        /// <param name="nameSuffixEnumerator">The name suffix enumerator</param>
        /// <param name="inspectionLogger">The inspection logger</param>
        public Exporter([NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IInspectionPlanProvider inspectionPlanProvider, [NotNull] INameSuffixEnumerator nameSuffixEnumerator, [NotNull] IInspectionLogger inspectionLogger)
        {
            if (fileSystemAccess is null) {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }

            if (inspectionPlanProvider is null) {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (nameSuffixEnumerator is null) {
                throw new ArgumentNullException(nameof(nameSuffixEnumerator));
            }

            if (inspectionLogger is null) {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            this.fileSystemAccess = fileSystemAccess;
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.nameSuffixEnumerator = nameSuffixEnumerator;
            this.inspectionLogger = inspectionLogger;
            // This overload takes no checksum provider, so a default one is always created here.
            this.checksumProvider = new ChecksumProvider();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Exporter"/> class.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access</param>
        /// <param name="inspectionPlanProvider">The inspection plan provider</param>
        /// <param name="nameSuffixEnumerator">The name suffix enumerator</param>
        /// <param name="inspectionLogger">The inspection logger</param>
        /// <param name="checksumProvider">The checksum provider</param>
        public Exporter([NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IInspectionPlanProvider inspectionPlanProvider, [NotNull] INameSuffixEnumerator nameSuffixEnumerator, [NotNull] IInspectionLogger inspectionLogger, IChecksumProvider checksumProvider)
        {
            if (fileSystemAccess is null) {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }

            if (inspectionPlanProvider is null) {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (nameSuffixEnumerator is null) {
                throw new ArgumentNullException(nameof(nameSuffixEnumerator));
            }

            if (inspectionLogger is null) {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            // Unlike the other dependencies, a null checksum provider is accepted and replaced by
            // the default rather than rejected.
            if (checksumProvider is null) {
                checksumProvider = new ChecksumProvider();
            }

            this.fileSystemAccess = fileSystemAccess;
            this.inspectionPlanProvider = inspectionPlanProvider;
            this.nameSuffixEnumerator = nameSuffixEnumerator;
            this.inspectionLogger = inspectionLogger;
            this.checksumProvider = checksumProvider;
        }

        #endregion
        #region Methods




        #region public methods

        /// <inheritdoc/>
        public IEnumerable<string> GetExistingFiles(IEnumerable<string> names, string destinationFolder)
        {
            // Deferred: files are checked only as the result is enumerated. The yielded values are
            // bare file names such as "Plan.xml", not full paths.
            foreach (var name in names) {
                var fileName = this.GetDefaultInspectionPlanExportFileName(name);
                var filePath = Path.Combine(destinationFolder, fileName);

                if (fileSystemAccess.FileExists(filePath)) {
                    yield return fileName;
                }
            }
        }

        /// <inheritdoc/>
        public IEnumerable<string> ExportInspectionPlans(IEnumerable<InspectionPlan> inspectionPlans, string inspectionPlansFolder, string destinationFolder, bool renameExistingFile)
        {
            // Because this is an iterator, no plan is exported until the caller enumerates the
            // result, and enumerating it twice exports every plan twice. Successful exports yield
            // nothing, so an empty sequence means every save succeeded.
            foreach (var inspectionPlan in inspectionPlans) {
                var fileName = this.GetDefaultInspectionPlanExportFileName(inspectionPlan.Name);
                var destinationFileFullPath = Path.Combine(destinationFolder, fileName);

                var errorMessage = this.ExportInspectionPlan(inspectionPlan, inspectionPlansFolder, destinationFileFullPath, renameExistingFile);
                if (!string.IsNullOrEmpty(errorMessage)) {
                    yield return errorMessage;
                }
            }
        }

        /// <inheritdoc/>
        public string ExportInspectionPlan(InspectionPlan inspectionPlan, string inspectionPlansFolder, string destinationFileFullPath, bool renameExistingFile)
        {
            // The checksum must be recalculated before we export the inspection plan
            inspectionPlan.Checksum = this.checksumProvider.GenerateChecksum(BelneVel.InspectionCore.VersionIndependent.Logic.Plan.InspectionPlanProvider.CreateInspectionPlanConfiguration(inspectionPlan));

            // Stays empty on success; callers treat an empty string as "no error".
            var errorMessage = string.Empty;
            // Used only in the log message; the save itself serializes the in-memory plan object.
            var inspectionPlanFileFullPath = Path.Combine(inspectionPlansFolder, inspectionPlan.FileName);

            this.inspectionLogger.WriteInfo($"Try export inspection plan from '{inspectionPlanFileFullPath}' to '{destinationFileFullPath}'");

            // If the target exists, renameExistingFile sends the export to a new "Name (n).xml"
            // beside it; otherwise the old file is deleted first. Exceptions from the existence
            // check or the delete are outside the try and reach the caller.
            if (this.fileSystemAccess.FileExists(destinationFileFullPath)) {
                if (renameExistingFile) {
                    destinationFileFullPath = this.GenerateUniqueFileName(destinationFileFullPath);
                }
                else {
                    this.fileSystemAccess.DeleteFile(destinationFileFullPath, true);
                }
            }

            try {
                this.inspectionPlanProvider.Save(inspectionPlan, destinationFileFullPath);
            }
            catch (Exception e) {
                // The full exception goes to the log, while the caller receives only the formatted
                // resource message, containing the path actually used, which may be the renamed
                // one.
                this.inspectionLogger.WriteError(e.ToString());
                errorMessage = Resources.ExportInspectionPlanFailedToSavePlan.FormatInvariant(destinationFileFullPath);
            }

            return errorMessage;
        }

        /// <inheritdoc/>
        public string GetDefaultInspectionPlanExportFileName(string inspectionPlanName)
        {
            // Example: "Line A" becomes "Line A.xml"; the name is not checked for characters that
            // are invalid in file names.
            return "{0}{1}".FormatInvariant(inspectionPlanName, ".xml");
        }

        /// <inheritdoc/>
        public void CreateDirectoryIfNotExists(string destinationFolder)
        {
            // Creates the folder only when it is missing, so repeated calls do no harm.
            if (!fileSystemAccess.DirectoryExists(destinationFolder)) {
                this.fileSystemAccess.CreateDirectory(destinationFolder);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Example: for C:\out\Plan.xml, with Plan.xml and Plan (1).xml present, the listed names
        /// are ["Plan", "Plan (1)"], the enumerator returns "Plan (2)", and the result is
        /// C:\out\Plan (2).xml.
        /// </summary>
        private string GenerateUniqueFileName(string destinationFileFullPath)
        {
            var destinationDirectory = Path.GetDirectoryName(destinationFileFullPath);

            // Only top-level .xml files count, and their extensions are stripped so the comparison
            // is on base names.
            var existingNames = this.fileSystemAccess.GetFiles(
                                            destinationDirectory,
                                            "*{0}".FormatInvariant(".xml"), SearchOption.TopDirectoryOnly)
                                .Select(Path.GetFileNameWithoutExtension).ToList();

            var uniqueFileName = "{0}{1}".FormatInvariant(this.nameSuffixEnumerator.GetNextValidEnumeratedName(Path.GetFileNameWithoutExtension(destinationFileFullPath), existingNames), ".xml");

            return Path.Combine(destinationDirectory, uniqueFileName);
        }

        #endregion

        #endregion
    }
}
