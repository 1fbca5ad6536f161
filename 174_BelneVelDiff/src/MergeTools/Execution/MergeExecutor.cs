/*
 * Runs an external compare/merge tool on copies in a temp folder. The original copy and the
 * comparison copy are placed there, along with an output file. Placeholders in the tool's
 * arguments are replaced by the quoted paths, and the process is started with Exited hooked. When
 * the process exits, or FinishMergeProcess is called, the output's last-write time is compared
 * with the one recorded at start. The save callback then runs, the temp folder is deleted and
 * FileMergeFinished is raised. Only one merge is tracked at a time, because Start overwrites the
 * shared fields that FinishMergeProcess reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.MergeTools.DataContracts;
using Syritia.ObjectStore;

namespace BelneVel.Diff.MergeTools.Execution
{
    /// <summary>
    /// Runs an external compare/merge tool on working copies in a temp folder and reports when it has finished.
    /// </summary>
    public class MergeExecutor : ExecutorBase
    {
        /// <summary>
        /// The tracked tool process. It is null when no merge is running, which makes
        /// FinishMergeProcess a no-op.
        /// </summary>
        private Process process;
        /// <summary>
        /// Receives hasChanges after the tool ends. Cancelling sets it to null so that nothing is
        /// saved.
        /// </summary>
        private Action<bool> saveChangesAction;
        private WorkingFilePaths paths;
        /// <summary>
        /// The output file's UTC last-write time recorded just before the tool starts. Any
        /// different time at finish counts as a change, even if the bytes are the same.
        /// </summary>
        private DateTime outputWriteTime;

        /// <summary>
        /// The reference file becomes the original copy and the target becomes the comparison copy.
        /// When the tool has written output, that output overwrites the reference file. Returns
        /// false if the arguments are invalid, the target is missing or the process cannot be
        /// started.
        /// </summary>
        public bool StartToolProcess(ExternalTool tool, FileInfo referenceFile, string targetFilePath, WorkingFileInfo workingFileInfo)
        {
            if (!ExternalToolHelper.AreArgumentsValid(tool))
            {
                return false;
            }

            var workingPaths = ExternalToolHelper.BuildMergeFilePaths(tool, referenceFile.Name, Path.GetFileName(targetFilePath), ExternalToolHelper.CreateTempDirectory());
            Directory.CreateDirectory(Path.GetDirectoryName(workingPaths.OriginalFilePath));
            File.Copy(referenceFile.FullName, workingPaths.OriginalFilePath, true);
            if (!File.Exists(targetFilePath))
            {
                MessageLogger.WriteWarning("General", "MergeCommand.TargetMergeFileDoesNotExistWarning", null, targetFilePath);
                return false;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(workingPaths.ComparisonFilePath));
            File.Copy(targetFilePath, workingPaths.ComparisonFilePath, true);
            // The output file must exist before Start records its write time, so an empty file is
            // created if needed.
            if (!File.Exists(workingPaths.OutputFilePath))
            {
                File.Create(workingPaths.OutputFilePath).Dispose();
            }

            // The callback runs in FinishMergeProcess before the temp folder is deleted, so the
            // output file is still there to copy.
            return Start(tool, workingPaths, workingFileInfo, hasChanges =>
            {
                if (hasChanges)
                {
                    File.Copy(workingPaths.OutputFilePath, referenceFile.FullName, true);
                }
            });
        }

        public bool StartMergeProcessFromProjectTree(ExternalTool tool, IExternalFile file, string targetFilePath, IProjectMonitoring projectMonitoring, IObjectStore objectStore)
        {
            if (!ExternalToolHelper.AreArgumentsValid(tool))
            {
                return false;
            }

            var archiveFile = ExternalFilesUtilities.GetArchiveFile(file);
            var workingPaths = ExternalToolHelper.BuildMergeFilePaths(tool, archiveFile.Name, Path.GetFileName(targetFilePath), ExternalToolHelper.CreateTempDirectory());
            // CopyFiles fills the working folder; if it fails, nothing is started.
            if (!ExternalToolHelper.CopyFiles(workingPaths, archiveFile, targetFilePath))
            {
                return false;
            }

            // No WorkingFileInfo is passed, so the title placeholders fall back to the working
            // file names.
            return Start(tool, workingPaths, null, ExternalToolHelper.CreateSaveChangesAction(workingPaths.OutputFilePath, archiveFile, projectMonitoring, this));
        }

        /// <summary>
        /// The project merge editor's form: merges the online file into the offline one with the
        /// tool. The result stays outside the project: when the tool has written changes, they
        /// are kept in the returned file (which does not exist otherwise).
        /// </summary>
        /// <returns>The path of the merged file, or null when the tool could not be started.</returns>
        public string StartMergeProcessFromProjectMerge(ExternalTool tool, IExternalFile offlineFile, IExternalFile onlineFile, IObjectStore objectStore)
        {
            if (!ExternalToolHelper.AreArgumentsValid(tool))
            {
                return null;
            }

            var offlineArchiveFile = ExternalFilesUtilities.GetArchiveFile(offlineFile);
            var onlineArchiveFile = ExternalFilesUtilities.GetArchiveFile(onlineFile);
            // The offline file takes the original slot and the online file takes the comparison
            // slot.
            var workingPaths = ExternalToolHelper.BuildMergeFilePaths(tool, offlineArchiveFile.Name, onlineArchiveFile.Name, ExternalToolHelper.CreateTempDirectory());
            return ExternalToolHelper.CopyFiles(workingPaths, offlineArchiveFile, onlineArchiveFile)
                ? this.StartForResult(tool, workingPaths, offlineArchiveFile.Name)
                : null;
        }

        /// <summary>
        /// As above, starting from an earlier merge result on disk instead of the offline file.
        /// </summary>
        /// <returns>The path of the merged file, or null when the tool could not be started.</returns>
        public string StartMergeProcessFromProjectMerge(ExternalTool tool, string offlineFilePath, IExternalFile onlineFile, IObjectStore objectStore)
        {
            if (!ExternalToolHelper.AreArgumentsValid(tool))
            {
                return null;
            }

            var onlineArchiveFile = ExternalFilesUtilities.GetArchiveFile(onlineFile);
            var workingPaths = ExternalToolHelper.BuildMergeFilePaths(tool, Path.GetFileName(offlineFilePath), onlineArchiveFile.Name, ExternalToolHelper.CreateTempDirectory());
            return ExternalToolHelper.CopyFiles(workingPaths, offlineFilePath, onlineArchiveFile)
                ? this.StartForResult(tool, workingPaths, Path.GetFileName(offlineFilePath))
                : null;
        }

        public void CancelMergeProcess()
        {
            // With the action cleared first, FinishMergeProcess still deletes the temp folder and
            // raises the event, but saves nothing.
            saveChangesAction = null;
            FinishMergeProcess();
        }

        public void FinishMergeProcess()
        {
            // The field is swapped to null before any work, so a second call returns at once. For
            // example, Exited firing after a manual finish finds nothing left to do.
            var running = process;
            process = null;
            if (running == null)
            {
                return;
            }

            running.Exited -= OnProcessExited;
            // Example: the write time recorded at start is T0. If the tool saves at T1, then T1
            // differs from T0 and hasChanges is true. If the output file was deleted, hasChanges
            // is false.
            var hasChanges = File.Exists(paths.OutputFilePath) && File.GetLastWriteTimeUtc(paths.OutputFilePath) != outputWriteTime;
            // The finally block deletes the folder and raises the event even if the save action
            // throws; that exception still reaches the caller.
            try
            {
                saveChangesAction?.Invoke(hasChanges);
            }
            finally
            {
                TryDeleteDirectory(paths.TargetDirectory);
                RaiseFileMergeFinished(this, new FileProcessFinishedEventArgs(hasChanges));
            }
        }

        private string StartForResult(ExternalTool tool, WorkingFilePaths workingPaths, string fileName)
        {
            // The result goes in its own temp folder so it outlives deletion of the working
            // folder. It is only written when hasChanges is true, so the returned path may not
            // exist.
            var resultPath = Path.Combine(ExternalToolHelper.CreateTempDirectory(), fileName);
            return Start(tool, workingPaths, null, hasChanges =>
            {
                if (hasChanges)
                {
                    File.Copy(workingPaths.OutputFilePath, resultPath, true);
                }
            }) ? resultPath : null;
        }

        /// <summary>
        /// Each occurrence of a placeholder is replaced by its quoted value. A null Arguments
        /// becomes empty, and the titles fall back to the file names when workingFileInfo is null.
        /// </summary>
        private bool Start(ExternalTool tool, WorkingFilePaths workingPaths, WorkingFileInfo workingFileInfo, Action<bool> saveAction)
        {
            var arguments = (tool.Arguments ?? string.Empty)
                .Replace(ExternalToolHelper.argumentPlaceholder1, Quote(workingPaths.OriginalFilePath))
                .Replace(ExternalToolHelper.argumentPlaceholder2, Quote(workingPaths.ComparisonFilePath))
                .Replace(ExternalToolHelper.argumentPlaceholder3, Quote(workingPaths.OutputFilePath))
                .Replace(ExternalToolHelper.argumentPlaceholder4, Quote(workingFileInfo?.OriginalFileTitle ?? Path.GetFileName(workingPaths.OriginalFilePath)))
                .Replace(ExternalToolHelper.argumentPlaceholder5, Quote(workingFileInfo?.ComparisonFileTitle ?? Path.GetFileName(workingPaths.ComparisonFilePath)));
            try
            {
                // The shared state is set before the process starts, so an early Exited already
                // sees the paths and the callback.
                paths = workingPaths;
                saveChangesAction = saveAction;
                outputWriteTime = File.GetLastWriteTimeUtc(workingPaths.OutputFilePath);
                // EnableRaisingEvents is required for Exited to be raised. Environment variables
                // in the command are expanded first.
                process = new Process { StartInfo = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(tool.Command), arguments), EnableRaisingEvents = true };
                process.Exited += OnProcessExited;
                return process.Start();
            }
            catch (Exception e)
            {
                // If construction or start fails, the process is cleared and the working folder is
                // removed, so no merge stays tracked.
                DebugLogger.WriteError(e);
                process = null;
                TryDeleteDirectory(workingPaths.TargetDirectory);
                return false;
            }
        }

        private void OnProcessExited(object sender, EventArgs e)
        {
            FinishMergeProcess();
        }

        /// <summary>
        /// Wrapping in double quotes keeps a path with spaces as one argument.
        /// </summary>
        private static string Quote(string value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>
        /// Only IOException is caught and logged; other exceptions from Directory.Delete still
        /// propagate.
        /// </summary>
        private static void TryDeleteDirectory(string directory)
        {
            try
            {
                if (directory != null && Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
            catch (IOException e)
            {
                DebugLogger.WriteError(e);
            }
        }
    }
}
