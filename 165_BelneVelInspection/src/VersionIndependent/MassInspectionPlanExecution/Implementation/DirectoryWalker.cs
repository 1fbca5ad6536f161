using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    /// <summary>
    /// Provides methods for walking on the directory tree.
    /// </summary>
    public class DirectoryWalker : IDirectoryWalker
    {
        private readonly IEnumerableFileSystemAccess fileSystemAccess;
        private readonly IInspectionLogger logger;
        private readonly IBatchExecutorProgressReporter progressReporter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryWalker"/> class.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access object.</param>
        /// <param name="logger">The logger of the application.</param>
        /// <param name="progressReporter">The progress reporter of the application.</param>
        public DirectoryWalker(
            [NotNull] IEnumerableFileSystemAccess fileSystemAccess,
            [NotNull] IInspectionLogger logger,
            [NotNull] IBatchExecutorProgressReporter progressReporter)
        {
            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (progressReporter == null)
            {
                throw new ArgumentNullException(nameof(progressReporter));
            }

            this.fileSystemAccess = fileSystemAccess;
            this.logger = logger;
            this.progressReporter = progressReporter;
        }

        /// <summary>
        /// Returns the found project files in the given root path.
        /// </summary>
        /// <param name="fileDataParameter">The parameters required for retrieving the file data.</param>
        /// <returns>
        /// String enumeration with file paths for project files.
        /// </returns>
        public IEnumerable<string> GetFiles(FileDataParameter fileDataParameter)
        {
            // Counts only non-blank paths, so the reported progress equals the number of files
            // yielded so far.
            var currentStep = 0;

            foreach (var foundFile in GetAllFiles(fileDataParameter))
            {
                if (!string.IsNullOrWhiteSpace(foundFile))
                {
                    this.progressReporter.Progress(++currentStep);
                    yield return foundFile;
                }
            }

            // we do not support the progress report with endless progress states - at the end we want to report that the detection is now ended.
            this.progressReporter.End();
        }

        /// <summary>
        /// Matches on the backslash separator, so a file named BaseProject.wvs or
        /// InitialProject.wvs is skipped in any folder, while a name that only ends in those words
        /// without a preceding backslash still passes.
        /// </summary>
        private static bool FileNotInitialOrBaseProject(string fileName)
            => !fileName.Contains("\\BaseProject.wvs") && !fileName.Contains("\\InitialProject.wvs");

        /// <summary>
        /// Any exception thrown by the function is logged and turned into an empty list, so one
        /// unreadable folder never stops the whole walk. Only exceptions raised while the function
        /// runs are caught; results that enumerate lazily can still throw later, outside this try.
        /// </summary>
        private IEnumerable<string> ExecuteFunctionFailSafe(string rootPath, Func<string, IEnumerable<string>> function)
        {
            try
            {
                return function(rootPath);
            }
            catch (ArgumentException argumentException)
            {
                this.logger.WriteError(argumentException,
                    "Unable to read from '{0}'. Argument '{0}' is wrong.".FormatInvariant(rootPath));
            }
            catch (IOException ioException)
            {
                this.logger.WriteError(ioException,
                    "Unable to read from '{0}'. IO operation failed.".FormatInvariant(rootPath));
            }
            catch (SecurityException securityException)
            {
                this.logger.WriteError(securityException,
                    "Security error is detected when accessing the directory or file '{0}'.".FormatInvariant(rootPath));
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                this.logger.WriteError(unauthorizedAccessException,
                    "Operating system denies access to directory or file '{0}'.".FormatInvariant(rootPath));
            }
            catch (Exception exception)
            {
                this.logger.WriteError(exception,
                    "Unknown exception occurred when accessing directory or file '{0}'".FormatInvariant(rootPath));
            }

            // An empty list rather than null, so callers can enumerate or AddRange the result
            // without a check.
            return new List<string>();
        }

        /// <summary>
        /// Get all directories with a search and search parameter. (Normal mode: * and **. For more information see inspection plan folder
        /// group structure documentation)
        /// </summary>
        /// <param name="rootDirectory">The root directory.</param>
        /// <param name="searchParameter">The search parameter.</param>
        /// <returns>List of all founded directories.</returns>
        private List<string> GetAllDirectoriesNormalModeWithSearchParameter(string rootDirectory, string searchParameter)
        {
            // initial root path which is required as start point.
            var currentFolderList = new List<string> { rootDirectory };

            // List which stores the current found directories during the search process.
            var resultFolderPathList = new List<string>();

            // Is looped each folder level from the searchParameter.
            foreach (var singleFolderOfPath in searchParameter.Split(new[] { "\\" }, StringSplitOptions.None).ToList())
            {

                // go recursive to get all folder with 0 to more subdirectories.
                // does not check if the provided search parameter is valid!
                // there is no prevention for multiple every possible search parameter (e.g. "**\**\**\**\a" this results the same for every search parameter containing more than following "**").
                if (singleFolderOfPath == "**")
                {
                    // For "**", every folder at any depth below the current folders is added to
                    // the current list, which also keeps the current folders themselves. "a\**"
                    // therefore matches "a" plus all of its descendants, and zero levels is a
                    // valid match.
                    foreach (var folderPath in currentFolderList)
                    {
                        resultFolderPathList.AddRange(this.GetDirectories(folderPath, singleFolderOfPath));
                    }

                    // Appending here rather than replacing is what lets "**" match zero folder
                    // levels.
                    currentFolderList.AddRange(resultFolderPathList);
                    resultFolderPathList = new List<string>();
                }
                else
                {
                    // A plain segment is passed as the search pattern for one level only, so
                    // "a\b*" keeps the folders named "b..." directly under each folder named "a".
                    foreach (var folderPath in currentFolderList)
                    {
                        resultFolderPathList.AddRange(this.GetDirectories(folderPath, singleFolderOfPath));
                    }

                    // replace old results with new results to get the matching folders for the next loop.
                    currentFolderList = new List<string>(resultFolderPathList);
                    resultFolderPathList = new List<string>();
                }
            }

            // If a segment matches nothing, this list is empty and no files are searched. An empty
            // segment, such as one produced by a trailing backslash, is passed on as the search
            // pattern itself.
            return currentFolderList;
        }

        private IEnumerable<string> GetAllFiles(FileDataParameter fileDataParameter)
        {
            switch (fileDataParameter.SearchMode)
            {
                case SearchModeInformation.Default:
                    // Default mode looks one level below the root and keeps at most one project
                    // file per child folder. The root folder itself is not searched.
                    return this.GetDirectories(fileDataParameter.RootPath, "*")
                        .SelectMany(path => this.GetFailSafeFiles(path, fileDataParameter.OrderedFileExtensions.ToList(), true));
                case SearchModeInformation.Projects:
                    return GetFilesForRootFolderOnlyMode(fileDataParameter);
                case SearchModeInformation.Expert:
                    return GetFilesForExpertMode(fileDataParameter);
                default:
                    this.logger.WriteError(
                        new ArgumentException("Must be a definition!"),
                            "Not implemented the search mode type!");
                    // An unknown mode is logged and yields no files instead of throwing, so the
                    // run continues and finds nothing.
                    return Enumerable.Empty<string>();
            }
        }

        private IEnumerable<string> GetDirectories(string rootPath, string searchPattern)
        {
            foreach (var folderPath in this.GetFailSafeDirectories(rootPath, searchPattern))
            {
                // Cancellation is checked before each folder is yielded. Breaking here also ends
                // the deeper recursion, because each nested call checks the same flag.
                if (this.progressReporter.CancelRequested())
                {
                    break;
                }

                yield return folderPath;

                // go recursive to get all folder with 0 to more subdirectories.
                // does not check if the provided search parameter is valid!
                // there is no prevention for multiple every possible search parameter (e.g. "**\**\**\**\a" this results the same for every search parameter containing more than following "**").
                if (searchPattern == "**")
                {
                    // Depth-first: a folder's descendants are yielded right after the folder and
                    // before its next sibling.
                    foreach (var result in this.GetDirectories(folderPath, searchPattern))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Only the top level of rootPath is searched. Recursion is done by GetDirectories, so a
        /// failure in one subtree is logged and its siblings are still visited.
        /// </summary>
        private IEnumerable<string> GetFailSafeDirectories(string rootPath, string searchPattern)
            => this.ExecuteFunctionFailSafe(
                rootPath,
                (s) => this.fileSystemAccess.EnumerateDirectories(rootPath, searchPattern, SearchOption.TopDirectoryOnly));

        private IEnumerable<string> GetFailSafeFiles(string rootPath, IList<string> orderedFileExtensions)
        {
            // Extensions are queried in the given order, so files of the first extension are
            // yielded before files of later ones.
            foreach (var extension in orderedFileExtensions)
            {
                // all to catch it the enumerating part causes the exception
                var foundFiles = this.ExecuteFunctionFailSafe(
                    rootPath,
                    (s) => this.fileSystemAccess.EnumerateFiles(rootPath, extension, SearchOption.TopDirectoryOnly).Where(FileNotInitialOrBaseProject));

                foreach (var foundFile in foundFiles)
                {
                    if (!string.IsNullOrWhiteSpace(foundFile))
                    {
                        yield return foundFile;
                    }
                }
            }
        }

        /// <summary>
        /// With firstPerDirectory set, only the first non-blank file of the first extension that
        /// has any match is returned, so the order of the extensions sets which one wins.
        /// </summary>
        private IEnumerable<string> GetFailSafeFiles(string rootPath, IList<string> orderedFileExtensions, bool firstPerDirectory)
        {
            if (!firstPerDirectory)
            {
                return GetFailSafeFiles(rootPath, orderedFileExtensions);
            }

            var resultList = new List<string>();

            foreach (var extension in orderedFileExtensions)
            {
                // all to catch it the enumerating part causes the exception
                var foundFilesSubList = this.ExecuteFunctionFailSafe(
                    rootPath,
                    (s) => this.fileSystemAccess.EnumerateFiles(rootPath, extension, SearchOption.TopDirectoryOnly).Where(FileNotInitialOrBaseProject)).ToList();

                if (foundFilesSubList.Count > 0)
                {
                    // First with a predicate throws if every path in the list is blank. The Count
                    // check only guards against an empty list.
                    resultList.Add(foundFilesSubList.First(file => !string.IsNullOrWhiteSpace(file)));
                }
            }

            // Every extension is still queried even though only the first result is kept.
            return resultList.Take(1);
        }

        private IEnumerable<string> GetFilesExpertMode(FileDataParameter fileDataParameter)
        {
            var regularExpressionString = fileDataParameter.SearchParameter;

            if (string.IsNullOrWhiteSpace(regularExpressionString))
            {
                return Enumerable.Empty<string>();
            }

            var rootDirectory = fileDataParameter.RootPath;

            var orderedFileExtensions = fileDataParameter.OrderedFileExtensions.ToList();

            var resultFolderPathList = new List<string>();

            // The pattern is matched against full folder paths, not folder names. An invalid
            // pattern throws here, because this code runs outside the fail-safe wrapper.
            var reg = new Regex(regularExpressionString);

            // The root is tested separately because GetDirectories with "**" yields only the
            // folders below it.
            if (reg.IsMatch(rootDirectory))
            {
                resultFolderPathList.AddRange(GetFailSafeFiles(rootDirectory, orderedFileExtensions));
            }

            foreach (var directory in this.GetDirectories(rootDirectory, "**").Where(path => reg.IsMatch(path)))
            {
                resultFolderPathList.AddRange(GetFailSafeFiles(directory, orderedFileExtensions));
            }

            return resultFolderPathList;
        }

        private IEnumerable<string> GetFilesForExpertMode(FileDataParameter fileDataParameter)
        {
            if (fileDataParameter.RegularExpressionMode)
            {
                return GetFilesExpertMode(fileDataParameter);
            }

            return GetFilesNormalMode(fileDataParameter);
        }

        /// <summary>
        /// Returns every matching file in the root folder, with no one-per-folder limit, and stops
        /// as soon as cancellation is requested.
        /// </summary>
        private IEnumerable<string> GetFilesForRootFolderOnlyMode(FileDataParameter fileDataParameter)
            => GetFailSafeFiles(fileDataParameter.RootPath, fileDataParameter.OrderedFileExtensions.ToList()).TakeWhile(foundFile => !this.progressReporter.CancelRequested());

        private IEnumerable<string> GetFilesNormalMode(FileDataParameter fileDataParameter)
        {
            // If no search parameter is specified the search should be based on the rootPath only.
            if (string.IsNullOrWhiteSpace(fileDataParameter.SearchParameter))
            {
                // With no search parameter, at most one file is taken, and only from the root
                // folder.
                return GetFailSafeFiles(fileDataParameter.RootPath, fileDataParameter.OrderedFileExtensions.ToList()).Take(1);
            }

            // Otherwise use the search parameter to search the directories.
            return this.GetFilesNormalModeWithSearchParameter(fileDataParameter);
        }

        private IEnumerable<string> GetFilesNormalModeWithSearchParameter(FileDataParameter fileDataParameter)
        {
            var directories = this.GetAllDirectoriesNormalModeWithSearchParameter(fileDataParameter.RootPath, fileDataParameter.SearchParameter);

            foreach (var directory in directories)
            {

                // should normal files be collected recursively or only the first matching one per directory?
                var retrieveOnlyFirstMatchingFilePerDirectory = !fileDataParameter.SearchParameter.Contains("**");

                foreach (var foundFile in this.GetFailSafeFiles(
                    directory,
                    fileDataParameter.OrderedFileExtensions.ToList(),
                    retrieveOnlyFirstMatchingFilePerDirectory))
                {
                    if (this.progressReporter.CancelRequested())
                    {
                        yield break;
                    }

                    yield return foundFile;
                }

            }
        }
    }
}
