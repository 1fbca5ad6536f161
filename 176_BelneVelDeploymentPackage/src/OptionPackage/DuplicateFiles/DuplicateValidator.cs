/*
 * Base for validators that look for files of one KopFileType already present in system folders. A
 * subclass names the file type, the name filter, the folders to search and whether a file may
 * overwrite a copy at its own target. GetDuplicateFiles takes each file's name, walks every folder
 * from GetDirectories through the recursive GetDuplicate search, and yields the matching paths
 * that count as conflicts. All results are produced lazily, so the file system is read only while
 * the caller enumerates.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    internal abstract class DuplicateValidator : IDuplicateFileValidator
    {
        #region Ctor

        internal DuplicateValidator(IEnumerable<IKopFileTargetProvider> kopFileTargetProviders)
        {
            KopFileTargetProviders = kopFileTargetProviders;
        }

        #endregion

        #region IDuplicateFileValidator
        public abstract KopFileType KopFileTypeToCheck { get; }

        public abstract Regex FilterRegex { get; }

        public virtual IEnumerable<string> GetDuplicateFiles(IEnumerable<FileElementInfo> files, string krcDirectory,
                                                    string techPackageDirectory)
        {
            // As an iterator, this null check runs on the first MoveNext, not when the method is
            // called.
            if (files == null)
                throw new ArgumentNullException("files");

            foreach (var elementInfo in files)
            {
                var file = elementInfo;
                var fileName = Path.GetFileName(file.SourceFilePath);
                foreach (var duplicateSearchFolder in GetDirectories(krcDirectory, techPackageDirectory))
                {
                    foreach (var duplicateFilePath in GetDuplicate(duplicateSearchFolder.FolderPath, fileName, duplicateSearchFolder.IncludeSubFolders))
                    {
                        // Resolved per match from the providers; an empty result means no known
                        // target, so the match is always reported.
                        var targetFilePath = DuplicateValidatorHelper.GetTargetFilePath(KopFileTargetProviders, KopFileTypeToCheck, file, krcDirectory);
                        // With AllowOverride, a match is skipped only when its full path equals
                        // the target path ignoring case, e.g. target C:\KRC\DATA\A.kxr and match
                        // c:\krc\data\a.kxr.
                        if (!AllowOverride || string.IsNullOrEmpty(targetFilePath))
                        {
                            yield return duplicateFilePath;
                        }
                        else if (!Path.GetFullPath(targetFilePath).Equals(Path.GetFullPath(duplicateFilePath), StringComparison.InvariantCultureIgnoreCase))
                        {
                            yield return duplicateFilePath;
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        protected IEnumerable<IKopFileTargetProvider> KopFileTargetProviders { get; private set; }

        protected abstract bool AllowOverride { get; }

        protected abstract IEnumerable<DuplicateSearchFolder> GetDirectories(string krcDirectory, string techPackageDirectory);

        #endregion

        #region Helper Methods

        /// <summary>
        /// Yields matches from subfolders depth-first before those in the folder itself; a missing
        /// folder yields nothing, and names compare case-insensitively.
        /// </summary>
        private static IEnumerable<string> GetDuplicate(string pathToSearch, string fileName, bool searchInSubFolders)
        {
            if (!Directory.Exists(pathToSearch))
                yield break;

            if (searchInSubFolders)
            {
                foreach (var subFolder in Directory.GetDirectories(pathToSearch))
                {
                    foreach (var subPath in GetDuplicate(subFolder, fileName,true))
                    {
                        yield return subPath;
                    }
                }
            }

            foreach (var path in Directory.GetFiles(pathToSearch))
            {
                var duplicateFileName = Path.GetFileName(path);
                if (!string.IsNullOrEmpty(duplicateFileName) && duplicateFileName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                    yield return path;
            }
        }

        #endregion
    }
}
