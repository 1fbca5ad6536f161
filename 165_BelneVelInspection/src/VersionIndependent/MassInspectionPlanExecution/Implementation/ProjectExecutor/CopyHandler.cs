/*
 * Copies a project file and its sibling files into a new uniquely named folder under a copy
 * directory, and later deletes that folder again. Copy lists the top-level files of the project's
 * folder, reports one progress step per file while CopyFilesCore copies them, and returns a
 * FileCopy that keeps the copied project file apart from the other copied files. Cleanup removes
 * the folder of a FileCopy's ProjectPath and logs failures instead of throwing. The progress,
 * logger, file system access and name generator are injected and shared by both operations.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Syritia.Components;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;

    /// <summary>
    /// The copy handler.
    /// </summary>
    public class CopyHandler : ICopyHandler
    {
        /// <summary>
        /// The file system access.
        /// </summary>
        private readonly IEnumerableFileSystemAccess fileSystemAccess;

        /// <summary>
        /// The inspection logger.
        /// </summary>
        private readonly IInspectionLogger inspectionLogger;

        /// <summary>
        /// The progress.
        /// </summary>
        private readonly IProgress progress;

        /// <summary>
        /// The unique folder name generator.
        /// </summary>
        private readonly IUniqueFolderNameGenerator uniqueFolderNameGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyHandler"/> class.
        /// </summary>
        /// <param name="fileSystemAccess">
        /// The file system access.
        /// </param>
        /// <param name="progress">
        /// The progress.
        /// </param>
        /// <param name="inspectionLogger">
        /// The inspection logger.
        /// </param>
        /// <param name="uniqueFolderNameGenerator">
        /// The unique Folder NameGenerator.
        /// </param>
        public CopyHandler(
            [NotNull] IEnumerableFileSystemAccess fileSystemAccess,
            [NotNull] IProgress progress,
            [NotNull] IInspectionLogger inspectionLogger,
            [NotNull] IUniqueFolderNameGenerator uniqueFolderNameGenerator)
        {
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException("fileSystemAccess");
            this.progress = progress ?? throw new ArgumentNullException("progress");
            this.inspectionLogger = inspectionLogger ?? throw new ArgumentNullException("inspectionLogger");
            this.uniqueFolderNameGenerator = uniqueFolderNameGenerator
                                             ?? throw new ArgumentNullException("uniqueFolderNameGenerator");
        }

        /// <summary>
        /// Copies the specified project path.
        /// </summary>
        /// <param name="copyDirectory">The directory into which is copied.</param>
        /// <param name="projectPath">The project path.</param>
        /// <returns>The copied project.</returns>
        public FileCopy Copy(string copyDirectory, string projectPath)
        {
            if (copyDirectory == null)
            {
                throw new ArgumentNullException("copyDirectory");
            }

            if (projectPath == null)
            {
                throw new ArgumentNullException("projectPath");
            }

            string sourceDirectory = this.fileSystemAccess.GetDirectoryName(projectPath);
            var directoryInfo = new DirectoryInfo(sourceDirectory);
            string projectFileName = Path.GetFileName(projectPath);

            // Only files directly in the project's folder are considered; subfolders are not
            // copied.
            var allFilesInDirectory =
                this.fileSystemAccess.EnumerateFiles(sourceDirectory, "*", SearchOption.TopDirectoryOnly).ToList();

            // The project file is always kept, even when it has a .wvs or .asz extension; other
            // files with those two extensions are left out. Union removes the duplicate when the
            // project file passes both filters. Example: a folder with a.wvs as the project, b.asz
            // and c.txt gives a.wvs and c.txt.
            var filesToCopy =
                allFilesInDirectory.Where(x => x.EndsWith(projectFileName))
                    .Union(allFilesInDirectory.Where(x => Path.GetExtension(x) != ".wvs" && Path.GetExtension(x) != ".asz"))
                    .ToList();

            // The step count equals the number of files that CopyFilesCore will report, one step
            // per file.
            int stepCount = filesToCopy.Count;
            this.progress.Begin(string.Concat("Copy of files of folder '", directoryInfo.Name, "'"), stepCount);

            // A fresh folder name per call keeps repeated copies of the same project from writing
            // into one another.
            string generatedUniqueFolderName = this.uniqueFolderNameGenerator.GenerateName();
            string targetDirectory = Path.Combine(copyDirectory, generatedUniqueFolderName);

            this.inspectionLogger.WriteInfo(
                $"Generated unique folder for copy action is '{targetDirectory}'.");

            // CopyFilesCore is a lazy iterator, so ToList is what actually runs the copies, and it
            // must come before progress.End.
            var copiedFiles = this.CopyFilesCore(
                filesToCopy,
                targetDirectory).ToList();

            this.progress.End();

            // The copied project file is found by file name ignoring case; the result is null when
            // no copied file has that name.
            string copiedProjectPath = copiedFiles.FirstOrDefault(x => string.Equals(Path.GetFileName(x), projectFileName, StringComparison.OrdinalIgnoreCase));

            // The remaining copied files become a read-only list that excludes the copied project
            // path.
            var copiedFilesWithoutCopiedProjectFile =
                copiedFiles.Where(x => !string.Equals(x, copiedProjectPath, StringComparison.OrdinalIgnoreCase))
                    .ToList()
                    .AsReadOnly();

            return new FileCopy(projectPath, copiedProjectPath, copiedFilesWithoutCopiedProjectFile);
        }

        /// <summary>
        /// Cleanups the copied directories.
        /// </summary>
        /// <param name="fileCopy">The file copy.</param>
        public void Cleanup(FileCopy fileCopy)
        {
            // The whole folder holding the FileCopy's ProjectPath is deleted recursively, not just
            // the listed files.
            string destinationDirectory = this.fileSystemAccess.GetDirectoryName(fileCopy.ProjectPath);

            try
            {
                this.fileSystemAccess.DeleteDirectoryFailSafe(destinationDirectory, true);
            }
            catch (PathTooLongException exception)
            {
                this.inspectionLogger.WriteError(exception, "Path for cleanup is too long.");
            }
            catch (DirectoryNotFoundException exception)
            {
                this.inspectionLogger.WriteError(exception, "Directory for cleanup not found.");
            }
            catch (IOException exception)
            {
                this.inspectionLogger.WriteError(exception, "IO-Error occured during file cleanup");
            }
            catch (UnauthorizedAccessException exception)
            {
                this.inspectionLogger.WriteError(exception, "Directory for cleanup is not accessible");
            }
            catch (Exception exception)
            {
                this.inspectionLogger.WriteError(exception, "Unknown error occured during file cleanup");
            }
        }

        /// <summary>
        /// Copies the specified source files.
        /// </summary>
        /// <param name="sourceFiles">The source files.</param>
        /// <param name="targetFolderPath">The target folder path.</param>
        /// <returns>The copied files.</returns>
        private IEnumerable<string> CopyFilesCore(
            IEnumerable<string> sourceFiles,
            string targetFolderPath)
        {
            // The counter starts at zero and is pre-incremented, so the first file reports step 1
            // and the last reports the file count.
            int currentStep = 0;

            foreach (var sourceFile in sourceFiles)
            {
                this.progress.Progress(++currentStep);

                string fileName = Path.GetFileName(sourceFile);

                // A file whose name comes back null is skipped without being copied, although its
                // progress step is still reported.
                if (fileName != null)
                {
                    string destinationFilePath = Path.Combine(targetFolderPath, fileName);
                    this.fileSystemAccess.Copy(sourceFile, destinationFilePath);
                    // Each destination path is yielded right after its copy, so callers see only
                    // files that were copied.
                    yield return destinationFilePath;
                }
            }
        }
    }
}
