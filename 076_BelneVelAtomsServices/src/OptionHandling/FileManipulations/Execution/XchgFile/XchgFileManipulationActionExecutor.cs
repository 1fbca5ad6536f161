/*
 * Runs one file manipulation action through an xchg tool over the resolved target files, then
 * reconciles the tool's output with the stored file manipulation history.
 * ExecuteManipulationAction builds the differs and hands off to HandleFileManipulationHistory.
 * That method resolves the files, drops already executed ones, loads the history and deserializes
 * the input actions, then runs the per-pass overload either once or once per input action. Each
 * pass prepares target file contexts, runs the tool, collects the changed content, merges it with
 * the history, applies insert and cut section handling and writes the files back. The history
 * object and the result are shared across passes, so changes and errors accumulate.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
    using BelneVel.AtomsServices.Interfaces.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Executes the XchgFile manipulation actions and handles
    /// the FileManipulationHistories.
    /// </summary>
    public class XchgFileManipulationActionExecutor
    {
        #region Fields

        /// <summary>
        /// Shared run state: the logger, the source option, the settings (working directory,
        /// manipulate mode), the device controller, the target file resolver and the
        /// IgnoreExecutedFiles switch.
        /// </summary>
        private readonly FileManipulationDataContext context;
        private readonly IFileManipulationHistoryDifferFactory fileManipulationHistoryDifferFactory;
        private readonly IFileManipulationHistoryReader fileManipulationHistoryManager;
        private readonly IFileManipulationPathResolver fileManipulationPathResolver;
        /// <summary>
        /// Supplies the files already executed in this run and the FileManipulation whose
        /// TargetFile appears in error messages.
        /// </summary>
        private readonly FileManipulationExecution fileManipulationExecution;
        private readonly IXchgFileInputActionSerializer xchgFileInputActionSerializer;

        #endregion

        #region Constructors and Destructors

        public XchgFileManipulationActionExecutor(
            IFileManipulationHistoryDifferFactory fileManipulationHistoryDifferFactory,
            IFileManipulationHistoryReader fileManipulationHistoryManager,
            IFileManipulationPathResolver fileManipulationPathResolver,
            FileManipulationDataContext context,
            FileManipulationExecution fileManipulationExecution,
            IXchgFileInputActionSerializer xchgFileInputActionSerializer)
        {
            this.fileManipulationHistoryDifferFactory = fileManipulationHistoryDifferFactory;
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
            this.fileManipulationPathResolver = fileManipulationPathResolver;
            this.context = context;
            this.fileManipulationExecution = fileManipulationExecution;
            this.xchgFileInputActionSerializer = xchgFileInputActionSerializer;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes a file manipulation, merges it with the FileManipulationHistory
        /// and writes the manipulated files.
        /// </summary>
        /// <returns>
        /// The result holding the errors of the file manipulation and the FileManipulationHistory.
        /// </returns>
        public FileManipulationActionExecutionResult ExecuteManipulationAction(
            string logFilePath,
            FileManipulationAction action,
            string targetFile,
            IXchgExecutor<FileManipulationAction> xchgToolExecutor,
            string actionDirectory)
        {
            // Joins the option identifier, the target file name without extension and the action
            // name with spaces; for identifier "Opt", target file "cfg/app.ini" and action "Patch"
            // this gives "Opt app Patch", which is handed to the history differ factory.
            string sectionName = string.Format(
                "{0} {1} {2}",
                this.context.SourceOption.Identifier,
                Path.GetFileNameWithoutExtension(action.FileManipulation.TargetFile),
                action.Name);

            IFileManipulationHistoryDiffer fileManipulationHistoryDiffer =
                this.fileManipulationHistoryDifferFactory.Create(sectionName);
            // Fresh cut and insert section handlers are created per call, both using the context
            // logger, and every pass of HandleFileManipulationHistory reuses them.
            IFileManipulationDiffer cutsectionDiffer = new CutSectionDiffer(this.context.Logger);
            InsertSectionActionExecutor insertSectionDiffer = new InsertSectionActionExecutor(this.context.Logger);

            var result = HandleFileManipulationHistory(
                cutsectionDiffer,
                insertSectionDiffer,
                fileManipulationHistoryDiffer,
                logFilePath,
                targetFile,
                xchgToolExecutor,
                actionDirectory,
                action);

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the xchg tool once per file and adds one TargetFileModificationError for each file
        /// whose run returns false; a failure does not stop the remaining files, and the error text
        /// names fileManipulationTargetFilePath rather than the failing file.
        /// </summary>
        private static List<FileManipulationError> ExecuteFileManipulationAction(string fileManipulationTargetFilePath, string logFilePath, IXchgExecutor<FileManipulationAction> xchgToolExecutor, string actionDirectory, FileManipulationAction action, IEnumerable<string> filesToManipulate, ICollection<BaseXchgFileInputAction> xchgFileInputActions)
        {
            var fileManipulationErrorList = new List<FileManipulationError>();
            foreach (string xchgFile in filesToManipulate)
            {
                XchgExecution xchgExecution = XchgExecution.Automatic;

                // For .ini files (extension compared ignoring case), the mode is Automatic only if
                // every input action is ChangeValue and Normal otherwise; an empty input list also
                // gives Automatic because All is true on an empty sequence, and other extensions
                // stay Automatic.
                if (string.Equals(Path.GetExtension(xchgFile), ".ini", StringComparison.InvariantCultureIgnoreCase))
                {
                    xchgExecution = xchgFileInputActions.All(inputAction => inputAction.Type == XchgInputActionType.ChangeValue)
                                        ? XchgExecution.Automatic
                                        : XchgExecution.Normal;
                }

                var success = xchgToolExecutor.Execute(actionDirectory, action, logFilePath, xchgFile, xchgExecution);

                if (success == false)
                {
                    string targetError = string.Format(Resources.FileManipulationTargetFileModificationError, fileManipulationTargetFilePath);
                    fileManipulationErrorList.AddActionErrorMessage(FileManipulationErrorType.TargetFileModificationError, action.FileManipulation.TargetFile, action.Name, string.Empty, targetError);
                }
            }

            return fileManipulationErrorList;
        }

        /// <summary>
        /// Removes from filesToManipulate, in place, each file already executed: each executed path
        /// is resolved to an absolute path and the first case-insensitive match is removed, so one
        /// executed entry removes at most one duplicate. If either list is null, nothing changes.
        /// </summary>
        private static void RemoveExecutedFiles(ICollection<string> filesToManipulate, IEnumerable<string> executedFiles, ITargetFileResolver targetFileResolver)
        {
            if (filesToManipulate == null || executedFiles == null)
            {
                return;
            }

            foreach (var excecutedFile in executedFiles)
            {
                var resolvedExcecutedFile = targetFileResolver.ResolveAbsolutePath(excecutedFile);
                var fileToManipulate = filesToManipulate.FirstOrDefault(f => f.Equals(resolvedExcecutedFile, StringComparison.InvariantCultureIgnoreCase));
                if (fileToManipulate != null)
                {
                    filesToManipulate.Remove(fileToManipulate);
                }
            }
        }

        /// <summary>
        /// Installation and Uninstallation both count as restore; the caller checks UndoFromHistory
        /// separately and before this.
        /// </summary>
        private static bool IsRestore(ManipulateMode manipulationMode)
        {
            return manipulationMode == ManipulateMode.Installation || manipulationMode == ManipulateMode.Uninstallation;
        }

        /// <summary>
        /// Creates a TargetFileChanges and adds it to the History.
        /// </summary>
        /// <param name="relativePath">
        /// The new and official Relative Path of the targetFile.
        /// </param>
        /// <param name="history">
        /// The current history.
        /// </param>
        /// <returns>
        /// The TargetFileChanges inserted into the History.
        /// </returns>
        private static TargetFileChanges CreateTargetFileChangesAndSynchronizeHistory(string relativePath, FileManipulationHistory history)
        {
            // The new entry goes into the history at once, so a later lookup by the same relative
            // path in this run finds it instead of creating a second one.
            var targetFileChange = new TargetFileChanges
            {
                TargetFilePath = relativePath
            };

            history.FileDependentChanges.Add(targetFileChange);

            return targetFileChange;
        }

        /// <summary>
        /// Formats the message with invariant culture, then writes it as info to the given logger.
        /// </summary>
        private static void LogInfo(ILogger logger, string message, params object[] arguments)
        {
            message = message.FormatInvariant(arguments);
            logger.WriteInfo(message);
        }

        /// <summary>
        /// The files to manipulate, the history and the deserialized input actions are resolved
        /// once here and reused by every pass, and all passes fill in the single result.
        /// </summary>
        private FileManipulationActionExecutionResult HandleFileManipulationHistory(IFileManipulationDiffer cutsectionDiffer, InsertSectionActionExecutor insertSectionDiffer, IFileManipulationHistoryDiffer fileManipulationHistoryDiffer, string logFilePath, string targetFile, IXchgExecutor<FileManipulationAction> xchgToolExecutor, string actionDirectory, FileManipulationAction action)
        {
            FileManipulationActionExecutionResult result = new FileManipulationActionExecutionResult();
            var isRecursiveSearch = action.GetIsRecursiveSearch();
            var filesToManipulate = this.fileManipulationPathResolver.GetFilesToManipulate(targetFile, isRecursiveSearch).ToList();

            // Unless the context says to ignore them, files already handled earlier in this
            // execution are dropped, so the tool does not run on them again.
            if (!this.context.IgnoreExecutedFiles)
            {
                RemoveExecutedFiles(filesToManipulate, this.fileManipulationExecution.ExecutedFiles, this.context.TargetFileResolver);
            }

            IDeviceController controller = this.context.DeviceController;
            IOptionDescription option = this.context.SourceOption;

            FileManipulationHistory history = this.fileManipulationHistoryManager
                .GetFileManipulationHistory(controller, option.Identifier, option.MinVersion, action);
            // Input actions are read from the file actionDirectory\action.Name together with the
            // action's additional files.
            var xchgFileInputActions = this.xchgFileInputActionSerializer.Deserialize(Path.Combine(actionDirectory, action.Name), action.AdditionalFiles).ToList();
            // With more than one CutSection or InsertSection action, every input action of any
            // type runs in its own pass, with its index as fileChangeIndex; for [ChangeValue,
            // CutSection, InsertSection] that makes three passes with indices 0, 1 and 2. For
            // [CutSection, ChangeValue] the count is 1, so one pass gets all the actions and a
            // null index.
            if (xchgFileInputActions.Count(inputAction => inputAction.Type == XchgInputActionType.CutSection || inputAction.Type == XchgInputActionType.InsertSection) > 1)
            {
                for (int i = 0; i < xchgFileInputActions.Count; i++)
                {
                    var xchgFileInputAction = xchgFileInputActions[i];
                    // Before each pass the action file is overwritten with only this input action,
                    // so anything that reads it during the pass sees just that one; after the loop
                    // the file holds only the last input action.
                    this.xchgFileInputActionSerializer.Serialize(new List<BaseXchgFileInputAction> { xchgFileInputAction }, Path.Combine(actionDirectory, action.Name));
                    this.HandleFileManipulationHistory(
                        cutsectionDiffer,
                        insertSectionDiffer,
                        fileManipulationHistoryDiffer,
                        logFilePath,
                        targetFile,
                        xchgToolExecutor,
                        actionDirectory,
                        action,
                        filesToManipulate,
                        new Collection<BaseXchgFileInputAction> { xchgFileInputAction },
                        result,
                        i,
                        history);
                }
            }
            else
            {
                this.HandleFileManipulationHistory(
                    cutsectionDiffer,
                    insertSectionDiffer,
                    fileManipulationHistoryDiffer,
                    logFilePath,
                    targetFile,
                    xchgToolExecutor,
                    actionDirectory,
                    action,
                    filesToManipulate,
                    xchgFileInputActions,
                    result,
                    null,
                    history);
            }

            return result;
        }

        /// <summary>
        /// One pass: prepare the contexts, run the tool, merge each file's output with the history
        /// and write it, then trim the history to the files seen in this pass.
        /// </summary>
        private void HandleFileManipulationHistory(
            IFileManipulationDiffer cutsectionDiffer,
            InsertSectionActionExecutor insertSectionDiffer,
            IFileManipulationHistoryDiffer fileManipulationHistoryDiffer,
            string logFilePath,
            string targetFile,
            IXchgExecutor<FileManipulationAction> xchgToolExecutor,
            string actionDirectory,
            FileManipulationAction action,
            ICollection<string> filesToManipulate,
            ICollection<BaseXchgFileInputAction> xchgFileInputActions,
            FileManipulationActionExecutionResult result,
            int? fileChangeIndex,
            FileManipulationHistory history)
        {
            // Contexts are prepared before the tool runs, while CollectManipulatedFiles runs after
            // it on the same absolute paths, so each context pairs pre-run preparation with
            // post-run content.
            var targetFileContexts = fileManipulationHistoryDiffer.Prepare(this.context.FileManipulationSettings.WorkingDirectory, targetFile, filesToManipulate, xchgFileInputActions);

            IOptionDescription option = this.context.SourceOption;
            FileManipulationSettings settings = this.context.FileManipulationSettings;
            FileManipulation fileManipulation = this.fileManipulationExecution.FileManipulation;
            List<FileManipulationError> fileManipulationErrorList = ExecuteFileManipulationAction(fileManipulation.TargetFile, logFilePath, xchgToolExecutor, actionDirectory, action, filesToManipulate, xchgFileInputActions);
            // Errors go into the shared result, so a failure in an earlier pass also blocks
            // writing in later passes.
            result.FileManipulationErrors.AddRange(fileManipulationErrorList);
            var currentFiles = fileManipulationHistoryDiffer.CollectManipulatedFiles(targetFileContexts.Select(f => f.AbsolutePath));
            // Declared outside the loop, but each condition below depends only on the history, the
            // option and the manipulate mode, so every file of a pass gets the same mode; it stays
            // None when no condition applies.
            var historyMergeMode = HistoryMergeMode.None;

            var manipulateMode = settings.ManipulateMode;

            foreach (TargetFileContext fileInfo in targetFileContexts)
            {

                string relativePath = fileInfo.RelativePath;
                // Finds the history entry for this file by exact relative path, or creates and
                // adds one if none exists.
                var targetFileChange = history.FileDependentChanges.FirstOrDefault(tf => tf.TargetFilePath == relativePath)
                                       ?? CreateTargetFileChangesAndSynchronizeHistory(relativePath, history);

                // An outdated history takes priority over Undo and Restore: history version "1.2"
                // against a normalized minimum of "1.3" gives Update whatever the manipulate mode
                // is. Both strings must parse as a Version, or the constructor throws.
                if (new Version(history.OptionVersion) < new Version(option.MinVersion.NormalizeVersion().ToString()))
                {
                    historyMergeMode = HistoryMergeMode.Update;
                }
                else if (manipulateMode == ManipulateMode.UndoFromHistory)
                {
                    historyMergeMode = HistoryMergeMode.Undo;
                }
                else if (IsRestore(manipulateMode))
                {
                    historyMergeMode = HistoryMergeMode.Restore;
                }

                // The merge context's content is replaced, not appended to, with the tool's output
                // for this file.
                fileInfo.MergeContext.ManipulatedFileContent.Clear();
                fileInfo.MergeContext.ManipulatedFileContent.AddRange(currentFiles[fileInfo.AbsolutePath]);
                fileInfo.MergeContext.HistoryMergeMode = historyMergeMode;
                fileInfo.MergeContext.TargetFileChanges = targetFileChange;

                // Order of steps: the history merge comes first (with the pass index, or null for
                // a single pass), then insert section and cut section handling on the same merge
                // context, then Finalize on the merged lines.
                IList<string> lines = fileManipulationHistoryDiffer.Merge(fileInfo.MergeContext, fileChangeIndex);

                insertSectionDiffer.Execute(fileInfo.MergeContext, action.AdditionalFiles);
                cutsectionDiffer.Merge(fileInfo.MergeContext);

                IList<string> manipulatedContent = fileManipulationHistoryDiffer.Finalize(lines);

                // Errors are only added before this loop, so this check is either false for every
                // file or true at the first one. A pass therefore writes all of its files or none,
                // and returning here also skips the history trimming below.
                if (result.FileManipulationErrors.Any())
                {
                    return;
                }

                // Overwrites the file the tool just produced with the merged and finalized
                // content.
                File.WriteAllLines(fileInfo.AbsolutePath, manipulatedContent.ToArray());
            }

            if (history != null)
            {
                // History entries for files that are not among this pass's contexts (relative
                // paths compared ignoring case) are removed; ToList takes a snapshot first so the
                // collection can be changed while removing. In split mode each pass trims the
                // history to its own files.
                foreach (var targetFileChange in history.FileDependentChanges.Where(
                    changes => targetFileContexts.Select(fileContexts => fileContexts.RelativePath).Contains(changes.TargetFilePath, StringComparer.OrdinalIgnoreCase) == false)
                    .ToList())
                {
                    history.FileDependentChanges.Remove(targetFileChange);
                }

                // Set only once; every pass passes in the same history instance, so later passes
                // would store the same object anyway.
                if (result.FileManipulationHistory == null)
                {
                    result.FileManipulationHistory = history;
                }
            }
        }

        #endregion
    }
}
