/*
 * Prepares and finishes external merge runs. It checks tool settings, lays out working copies
 * under a temp directory in "orig" and "comp" subfolders, copies the inputs there from disk or
 * from archives, and makes sure an output file exists. Afterwards, a save callback copies the
 * tool's output back into the archive file and raises a file-changed notification.
 * BuildMergeFilePaths must run before CopyFiles, because the copy methods only read the paths it
 * computed.
 */
namespace BelneVel.Diff.MergeTools.Execution {
    using System;
    using System.IO;
    using System.Linq;
    using Syritia.Archive;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.Extensions;
    using BelneVel.Diff.MergeTools.DataContracts;
    using BelneVel.Diff.ViewModels.Adapter;
    using static BelneVel.CoreUtil.ExtensionMethods.StringExtensions;
    using ExternalTool = BelneVel.Diff.MergeTools.DataContracts.ExternalTool;

    public static class ExternalToolHelper {
        /// <summary>
        /// Placeholders that an argument template may contain; only %3 changes the file layout
        /// here.
        /// </summary>
        internal const string argumentPlaceholder1 = "%1";
        internal const string argumentPlaceholder2 = "%2";
        internal const string argumentPlaceholder3 = "%3";
        internal const string argumentPlaceholder4 = "%4";
        internal const string argumentPlaceholder5 = "%5";

        /// <summary>
        /// Matches against a comma-separated list, trimming each entry and ignoring case. For
        /// example, "src, .DAT" matches ".dat". A null or empty list is false; extensionToCheck
        /// itself is not trimmed.
        /// </summary>
        public static bool ContainsExtension(string extensions, string extensionToCheck) {
            if (string.IsNullOrEmpty(extensions)) {
                return false;
            }

            foreach (string extension in extensions.Split(',')) {
                if (extension.Trim().Equals(extensionToCheck, StringComparison.InvariantCultureIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing command fails with a warning. Missing arguments log the same warning but still
        /// return true, so the tool can run without arguments.
        /// </summary>
        internal static bool AreArgumentsValid(ExternalTool externalTool) {
            if (string.IsNullOrEmpty(externalTool.Command)) {
                MessageLogger.WriteWarning("General", "MergeCommand.InvalidArguments", null, externalTool.DisplayName);
                return false;
            }

            if (string.IsNullOrEmpty(externalTool.Arguments)) {
                MessageLogger.WriteWarning("General", "MergeCommand.InvalidArguments", null, externalTool.DisplayName);
            }

            return true;
        }

        internal static WorkingFilePaths BuildMergeFilePaths(ExternalTool externalTool, string sourceFileName, string comparisonFileName, string targetDirectory) {
            WorkingFilePaths workingFilePaths = new WorkingFilePaths {
                TargetDirectory = targetDirectory,
            };

            string targetFileName = sourceFileName;
            // With %3, the output is a separate file. With target T and source a.src, the original
            // becomes T\orig\a.src and the output becomes T\a.src.
            if (!string.IsNullOrEmpty(externalTool.Arguments) && externalTool.Arguments.Contains(argumentPlaceholder3)) {
                workingFilePaths.OriginalFilePath = PathCombine(targetDirectory, "orig", sourceFileName);
                workingFilePaths.OutputFilePath = PathCombine(targetDirectory, targetFileName);
            } else {
                // Without %3, the output and the original are the same path, so the tool edits the
                // original copy in place.
                workingFilePaths.OriginalFilePath = workingFilePaths.OutputFilePath = PathCombine(targetDirectory, "orig", sourceFileName);
            }

            // With no comparison name, ComparisonFilePath stays null.
            if (!string.IsNullOrEmpty(comparisonFileName)) {
                workingFilePaths.ComparisonFilePath = PathCombine(targetDirectory, "comp", comparisonFileName);
            }

            return workingFilePaths;
        }

        /// <summary>
        /// Only the directory of the path is used; the archive copy itself decides the file name
        /// inside it.
        /// </summary>
        internal static void CopyArchiveFile(string originalFilePath, IArchiveFile originalFile) {
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(Path.GetDirectoryName(originalFilePath));
            originalFile.Copy(targetDirectoryInfo, false, true);
        }

        internal static bool CopyFiles(WorkingFilePaths workingFilePaths, IArchiveFile originalFile, string comparisonFile) {

            // Checked before anything is copied, so a missing disk file leaves the working
            // directory untouched.
            if (!File.Exists(comparisonFile)) {
                MessageLogger.WriteWarning("General", "MergeCommand.TargetMergeFileDoesNotExistWarning", null, comparisonFile);
                return false;
            }

            CopyArchiveFile(workingFilePaths.OriginalFilePath, originalFile);

            Directory.CreateDirectory(Path.GetDirectoryName(workingFilePaths.ComparisonFilePath));
            // File.Copy without overwrite throws if the comparison copy already exists.
            File.Copy(comparisonFile, workingFilePaths.ComparisonFilePath);

            // In the no-%3 layout the output equals the original just copied, so it already exists
            // and is kept; otherwise an empty file is created for the tool to fill.
            if (!File.Exists(workingFilePaths.OutputFilePath)) {
                using (FileStream file = File.Create(workingFilePaths.OutputFilePath)) {
                    file.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Mirror of the overload above: the original comes from disk and the comparison comes from
        /// an archive.
        /// </summary>
        internal static bool CopyFiles(WorkingFilePaths workingFilePaths, string originalFile, IArchiveFile comparisonFile) {

            if (!File.Exists(originalFile)) {
                MessageLogger.WriteWarning("General", "MergeCommand.TargetMergeFileDoesNotExistWarning", null, originalFile);
                return false;
            }

            string targetOriginalDirectory = Path.GetDirectoryName(workingFilePaths.OriginalFilePath);
            DirectoryInfo comparisonDirectory = new DirectoryInfo(Path.GetDirectoryName(workingFilePaths.ComparisonFilePath));

            // Creates the "orig" folder explicitly, because File.Copy does not create missing
            // directories.
            Directory.CreateDirectory(targetOriginalDirectory);
            File.Copy(originalFile, workingFilePaths.OriginalFilePath);
            comparisonFile.Copy(comparisonDirectory, false, true);

            if (!File.Exists(workingFilePaths.OutputFilePath)) {
                using (FileStream file = File.Create(workingFilePaths.OutputFilePath)) {
                    file.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Both inputs come from archives, with no existence check, so the result is always true.
        /// </summary>
        internal static bool CopyFiles(WorkingFilePaths workingFilePaths, IArchiveFile originalFile, IArchiveFile comparisonFile) {
            DirectoryInfo targetOriginalDirectory = new DirectoryInfo(Path.GetDirectoryName(workingFilePaths.OriginalFilePath));
            DirectoryInfo targetComparisonDirectory = new DirectoryInfo(Path.GetDirectoryName(workingFilePaths.ComparisonFilePath));

            originalFile.Copy(targetOriginalDirectory, false, true);
            comparisonFile.Copy(targetComparisonDirectory, false, true);

            if (!File.Exists(workingFilePaths.OutputFilePath)) {
                using (FileStream file = File.Create(workingFilePaths.OutputFilePath)) {
                    file.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the callback run when the tool closes. False does nothing. True copies the output
        /// to a GUID-named file beside it, writes that file into the archive file and raises
        /// FileChanged with ExternalTool as the source.
        /// </summary>
        internal static Action<bool> CreateSaveChangesAction(string outPutFilePath, IArchiveFile targetArchiveFile, IProjectMonitoring projectMonitoring, object sender) {
            return hasChanges => {
                if (hasChanges) {
                    string tempPath = Path.Combine(Path.GetDirectoryName(outPutFilePath), Guid.NewGuid().ToString("N"));

                    try {
                        File.Copy(outPutFilePath, tempPath);

                        ExternalFilesUtilities.CopyFiles(new FileInfo(tempPath), targetArchiveFile);
                        projectMonitoring.RaiseFileChanged(sender, new FileChangedEventArgs(targetArchiveFile, MergeSource.ExternalTool));

                    } catch (Exception e) {
                        // Failures are logged and not rethrown, so the caller never sees them and
                        // no change event is raised.
                        DebugLogger.WriteError(e);

                    } finally {
                        // Runs on success and on failure; File.Delete does not throw when the file
                        // is absent.
                        File.Delete(tempPath);
                    }
                }
            };
        }

        private static string PathCombine(params string[] parts) => parts.PathCombine();

        /// <summary>
        /// Creates a fresh directory under the system temp path, named by a GUID in "N" format (32
        /// hex digits, no hyphens), and returns its full path.
        /// </summary>
        internal static string CreateTempDirectory() {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }
    }
}
