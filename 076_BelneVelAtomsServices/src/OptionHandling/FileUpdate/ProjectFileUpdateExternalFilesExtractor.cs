/*
 * Pulls chosen files out of the archives attached to a device controller, and writes upgrade
 * content to disk, for the file update phases. Requested source or target paths become
 * non-recursive matching rules for authorized paths only. Every suitable external file is then
 * checked against those rules and extracted to its resolved location, unless an editor holds
 * unsaved changes to it. Source extraction also reports each source file still missing on disk
 * afterwards, and upgrade writing saves each action's content under the action's name. Problems
 * are returned as FileManipulationError lists, apart from the argument checks and any exceptions
 * raised by archive extraction itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    /// <summary>
    /// Extracts files from external files
    /// </summary>
    public class ProjectFileUpdateExternalFilesExtractor : IFileUpdateExternalFilesExtractor
    {
        /// <summary>
        /// Asked whether an archive file has unsaved modifications in an editor, and used to close
        /// that editor before the file is extracted over.
        /// </summary>
        private readonly IEditorControlCloser editorControlCloser;

        public ProjectFileUpdateExternalFilesExtractor([NotNull] IEditorControlCloser editorControlCloser)
        {
            if (editorControlCloser == null)
            {
                throw new ArgumentNullException(nameof(editorControlCloser));
            }
            this.editorControlCloser = editorControlCloser;
        }

        public IEnumerable<FileManipulationError> ExtractProjectSourceFiles(IList<FileUpdateAction> fileUpdateActions, IDeviceController deviceController, ITargetFileResolver targetFileResolver, [NotNull] IFileManipulationProgress progress, [CanBeNull] ILogger logger)
        {
            // The logger may be null; every other argument is required.
            if (fileUpdateActions == null)
            {
                throw new ArgumentNullException(nameof(fileUpdateActions));
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }
            if (targetFileResolver == null)
            {
                throw new ArgumentNullException(nameof(targetFileResolver));
            }
            if (progress == null)
            {
                throw new ArgumentNullException(nameof(progress));
            }

            // All actions' source files are flattened into one list, so a file shared by two
            // actions appears twice.
            var filesToExtract = new List<string>();

            foreach (FileUpdateAction fileUpdateAction in fileUpdateActions)
            {
                filesToExtract.AddRange(fileUpdateAction.SourceFiles);
            }

            // ToList gives a mutable list, so the missing-file errors below can be appended to the
            // extraction errors.
            List<FileManipulationError> fileManipulationErrors = ExtractFilesFromDeviceController(deviceController, targetFileResolver, filesToExtract, progress, logger).ToList();

            foreach (var fileUpdateAction in fileUpdateActions)
            {
                foreach (var sourceFileToExtract in fileUpdateAction.SourceFiles)
                {
                    // Existence is checked after extraction against the resolved absolute path. A
                    // file that was neither extracted nor already on disk is therefore reported,
                    // including paths the resolver does not authorize, since those never become
                    // extraction rules.
                    if (!File.Exists(targetFileResolver.ResolveAbsolutePath(sourceFileToExtract)))
                    {
                        // Each error records the source file, the name of the action that needs
                        // it, and the message with the file name as its argument.
                        fileManipulationErrors.AddFileUpdateErrorMessage(FileManipulationErrorType.SourceFileDoesNotExist,
                                                                         sourceFileToExtract,
                                                                         fileUpdateAction.Name,
                                                                         Resources.FileUpdateSourceFileDoesNotExists,
                                                                         sourceFileToExtract);
                    }
                }
            }

            return fileManipulationErrors;
        }

        public IEnumerable<FileManipulationError> ExtractProjectDestinationFiles(
            [NotNull] IList<FileUpdateAction> fileUpdateActions,
            [NotNull] IDeviceController deviceController,
            [NotNull] ITargetFileResolver targetFileResolver,
            [NotNull] IFileManipulationProgress progress,
            [CanBeNull] ILogger logger)
        {
            // Unlike the source variant, progress is not null-checked here, although it is
            // advanced once per suitable external file.
            if (fileUpdateActions == null)
            {
                throw new ArgumentNullException(nameof(fileUpdateActions));
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }
            if (targetFileResolver == null)
            {
                throw new ArgumentNullException(nameof(targetFileResolver));
            }

            // Each action contributes exactly one target file; the deferred query is enumerated
            // once, when the rules are built.
            var filesToExtract = from fileUpdate in fileUpdateActions
                                 select fileUpdate.TargetFile;

            return ExtractFilesFromDeviceController(deviceController,
                                                    targetFileResolver,
                                                    filesToExtract,
                                                    progress,
                                                    logger);
        }

        public IEnumerable<FileManipulationError> ExtractUpgradeFiles(
            [NotNull] IList<FileUpdateAction> fileUpdateActions,
            string workingDirectory,
            [NotNull] IFileManipulationProgress progress)
        {
            if (fileUpdateActions == null)
            {
                throw new ArgumentNullException(nameof(fileUpdateActions));
            }
            if (workingDirectory == null)
            {
                throw new ArgumentNullException(nameof(workingDirectory));
            }
            if (progress == null)
            {
                throw new ArgumentNullException(nameof(progress));
            }
            // Null and empty are reported separately: null throws ArgumentNullException, while
            // empty throws ArgumentException.
            if (String.IsNullOrEmpty(workingDirectory))
            {
                throw new ArgumentException("workingDirectory is empty.");
            }

            // The directory is created if it is absent, so a write below fails only for reasons
            // such as a bad name or denied access.
            if (Directory.Exists(workingDirectory) == false)
            {
                Directory.CreateDirectory(workingDirectory);
            }

            List<FileManipulationError> fileManipulationErrors = new List<FileManipulationError>();

            foreach (var fileUpdateAction in fileUpdateActions)
            {
                // Progress advances before the write, so a failed action still counts as a step
                // and the total stays equal to the action count.
                progress.IncrementProgress();

                try
                {
                    // The content is saved under the action's name in the working directory,
                    // replacing any existing file; of two actions with the same name, only the
                    // later content remains. XchgFileFileUpdateExecutor builds its update file
                    // path the same way.
                    File.WriteAllText(Path.Combine(workingDirectory, fileUpdateAction.Name), fileUpdateAction.Content);
                }
                catch (Exception ex)
                {
                    // Any exception becomes an UnhandledExceptionError carrying the action name
                    // and the exception message, and the loop continues with the next action.
                    fileManipulationErrors.Add(
                        new FileManipulationError(
                            FileManipulationErrorType.UnhandledExceptionError,
                            fileUpdateAction.Name,
                            null,
                            ex.Message,
                            MessageSeverity.Error));
                }
            }

            return fileManipulationErrors;
        }

        /// <summary>
        /// Lazily yields one exact-file rule per authorized path, resolved to an absolute path;
        /// unauthorized paths are dropped without an error. For example, three requested paths of
        /// which two are authorized give two rules.
        /// </summary>
        private static IEnumerable<TargetFileMatchingRule> GetTargetFileExtractionRules(IEnumerable<string> filesToExtract, ITargetFileResolver targetFileResolver)
        {
            foreach (var fileExtraction in filesToExtract)
            {
                if (targetFileResolver.IsTargetPathAuthorized(fileExtraction))
                {
                    yield return new TargetFileMatchingRule
                    {
                        TargetFile = targetFileResolver.ResolveAbsolutePath(fileExtraction),
                        IsRecursiveSearch = false
                    };
                }
            }
        }

        private void ExtractArchiveFile(IExternalFile externalFile, IEnumerable<TargetFileMatchingRule> targetFileMatchingRules, ArchiveFileExtractor archiveFileExtractor, ITargetFileResolver targetFileResolver, ICollection<FileManipulationError> fileManipulationErrors, ILogger logger)
        {
            // The manifest's action parameter serves both as the logged name and as the relative
            // path that is resolved to the extraction target.
            var externalFileName = externalFile.Manifest.ActionParameter;

            if (logger != null)
            {
                logger.WriteInfo("Extracting file '{0}'".FormatInvariant(externalFileName));
            }

            string absoluteTargetFileName = targetFileResolver.ResolveAbsolutePath(externalFileName);

            // The extractor decides from the external file, the rules and the target path whether
            // this archive is wanted; an unwanted one is skipped without an error.
            if (archiveFileExtractor.ShouldExtract(externalFile,
                                                   targetFileMatchingRules,
                                                   absoluteTargetFileName) == false)
            {
                return;
            }

            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(externalFile);

            // Unsaved editor changes block extraction and produce a
            // TargetFileIsOpenNotSavedKrlEditor error, rather than having those changes
            // overwritten.
            if (editorControlCloser.HasModifications(archiveFile.FullName))
            {
                FileManipulationError actionError = FileManipulationErrorExtensions.CreateActionErrorMessage(FileManipulationErrorType.TargetFileIsOpenNotSavedKrlEditor,
                                                                                                             externalFileName,
                                                                                                             "Target file '{0}' is already open and not saved in a KRL editor. Please close it.",
                                                                                                             externalFileName);

                fileManipulationErrors.Add(actionError);

                return;
            }

            // Any editor on the archive file is closed before the archive is extracted to the
            // target.
            editorControlCloser.Close(archiveFile.FullName);

            archiveFileExtractor.Extract(archiveFile, absoluteTargetFileName);
        }

        /// <summary>
        /// Shared by source and destination extraction. The only errors collected here come from
        /// unsaved editors; exceptions thrown during extraction are not caught.
        /// </summary>
        private IEnumerable<FileManipulationError> ExtractFilesFromDeviceController(
            IDeviceController deviceController,
            ITargetFileResolver targetFileResolver,
            IEnumerable<string> filesToExtract,
            IFileManipulationProgress progress,
            ILogger logger)
        {
            var fileManipulationErrors = new List<FileManipulationError>();

            // The rules are built once, so each path is authorized and resolved once rather than
            // for every external file.
            var targetFileExtractionRules = GetTargetFileExtractionRules(filesToExtract, targetFileResolver).ToList();

            // A single extractor instance serves every external file in this call.
            var archiveFileExtractor = new ArchiveFileExtractor();

            foreach (var externalFile in OptionCommandHelper.GetSuitableExternalFilesForFileManipulations(deviceController))
            {
                // Progress advances once per suitable external file, whether or not that file is
                // extracted.
                progress.IncrementProgress();

                ExtractArchiveFile(externalFile,
                                   targetFileExtractionRules,
                                   archiveFileExtractor,
                                   targetFileResolver,
                                   fileManipulationErrors,
                                   logger);
            }

            return fileManipulationErrors;
        }
    }
}
