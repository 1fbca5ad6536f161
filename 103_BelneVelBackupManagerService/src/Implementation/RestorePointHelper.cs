using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using JetBrains.Annotations;


using BelneVel.CoreUtil.IO;

using BelneVel.Contracts;

using Polly;

namespace BelneVel.BackupManagerService.Implementation
{
    public static class RestorePointHelper
    {
        /// <summary>
        /// Must stay equal to DirectoryPatterns.RestorePointFolderRegex, so prepared folders are
        /// never listed here.
        /// </summary>
        private static readonly Regex FolderNamePattern = new Regex(@"^\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}$");

        #region Path and Folder names

        /// <summary>
        /// Must produce names that FolderNamePattern matches.
        /// </summary>
        public static string DateTimeFormat => "yyyy-MM-dd_HH-mm-ss";

        public static string CreateInvariantFolderName(DateTime creationTime)
        {
            return creationTime.ToString(DateTimeFormat, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Returns a list of all files of a restore point
        /// </summary>
        /// <param name="backupDirectoryInfo">directory</param>
        /// <returns>list of files with full path</returns>
        public static IList<FileInfo> GetLatestBackupFiles(DirectoryInfo backupDirectoryInfo)
        {
            IList<FileInfo> result = new List<FileInfo>();
            // Unlike the directory helpers, every exception type is retried here: 3 retries after
            // 33, 66 and 99 ms, and after that the last exception is rethrown.
            Policy.Handle<Exception>(delegate (Exception ex) 
                { 
                    LogHelper.WriteWarning($"{ex.GetType()} while retry getting latest backup files from directory '{backupDirectoryInfo.FullName}'. Error: {ex.Message}"); 
                    return true; 
                })
                .WaitAndRetry(3, count => TimeSpan.FromMilliseconds(count * 33))
                .Execute(() => result = GetLatestBackupFilesInternal(backupDirectoryInfo));

            return result;
        }

        private static IList<FileInfo> GetLatestBackupFilesInternal(DirectoryInfo backupDirectoryInfo)
        {
            var result = new List<FileInfo>();
            if (backupDirectoryInfo.Exists)
            {
                // Only the top level is searched, and only these five extensions count as
                // restore-point files.
                result.AddRange(backupDirectoryInfo.GetFiles("*.wvs", SearchOption.TopDirectoryOnly) //old pkg
                    .Concat(backupDirectoryInfo.GetFiles("*.asz", SearchOption.TopDirectoryOnly)) //new pkg
                    .Concat(backupDirectoryInfo.GetFiles("*.rdc", SearchOption.TopDirectoryOnly))
                    .Concat(backupDirectoryInfo.GetFiles("*.zkop", SearchOption.TopDirectoryOnly))
                    .Concat(backupDirectoryInfo.GetFiles("*.log", SearchOption.TopDirectoryOnly)));
            }

            return result;
        }

        /// <summary>
        /// Returns a list of restore point folders
        /// </summary>
        /// <param name="backupDirectoryInfo">directory</param>
        /// <returns>list of <see cref="DirectoryInfo"/></returns>
        [NotNull]
        public static IList<DirectoryInfo> GetRestorePointDirectories(DirectoryInfo backupDirectoryInfo)
        {
            IList<DirectoryInfo> result = new List<DirectoryInfo>();
            Policy.Handle<Exception>(delegate (Exception ex) 
                { 
                    LogHelper.WriteWarning($"{ex.GetType()} while retry getting restore point directories from'{backupDirectoryInfo.FullName}'. Error: {ex.Message}"); 
                    return true; 
                })
                .WaitAndRetry(3, count => TimeSpan.FromMilliseconds(count * 33))
                .Execute(() => result = GetRestorePointDirectoriesInternal(backupDirectoryInfo));
            return result;
        }

        private static IList<DirectoryInfo> GetRestorePointDirectoriesInternal(DirectoryInfo backupDirectoryInfo) {
            if (backupDirectoryInfo.Exists)
            {
                return backupDirectoryInfo
                    .GetDirectories()
                    .Where(
                        di =>
                            FolderNamePattern.Match(
                                di.Name).Success)
                    .ToList();
            }

            // A missing directory gives an empty list, not an exception.
            return new List<DirectoryInfo>();
        }

        #endregion

        /// <summary>
        /// Searches for a KRL project file with the specified extensions (.wvs or , .asz) in the directory specified by <paramref name="directoryPath"/>,
        /// considering that Base/InitialProject projects should not be picked.
        /// </summary>
        /// <param name="fileSystemAccess">A file system access helper. We cannot use an access helper from the BAWInterfaces project because that would lead to circular references between projects.</param>
        /// <param name="directoryPath">The path of the directory in which to look for project files.</param>
        /// <returns>The path of the project if found, NULL otherwise.</returns>
        public static string GetActiveProjectFilePath(IFileSystemAccess fileSystemAccess, string directoryPath)
        {
            // obsolete: first try KRC2 project
            string result = null;
            try
            {
                // Base and initial projects are skipped. SingleOrDefault throws when two or more
                // candidates remain, and that is reported as "cannot determine".
                result = fileSystemAccess.GetFilesByExtension(directoryPath, "*.wvs", SearchOption.TopDirectoryOnly).SingleOrDefault(file => Path.GetFileNameWithoutExtension(file) != "BaseProject" && Path.GetFileNameWithoutExtension(file) != "InitialProject");
            }
            catch (InvalidOperationException)
            {
                throw new FileNotFoundException("Cannot determine active Project file in directory '" + directoryPath + "'.");
            }

            // The .asz archive is only looked at when no .wvs project exists, so .wvs takes
            // precedence.
            if (result == null)
            {
                // if not found try KRC4 archive
                try
                {
                    result = fileSystemAccess.GetFilesByExtension(directoryPath, "*.asz", SearchOption.TopDirectoryOnly).SingleOrDefault(file => Path.GetFileNameWithoutExtension(file) != "BaseProject" && Path.GetFileNameWithoutExtension(file) != "InitialProject");
                }
                catch (InvalidOperationException)
                {
                    throw new FileNotFoundException("Cannot determine active Project file in directory '" + directoryPath + "'.");
                }
            }

            // No candidate of either kind also ends in FileNotFoundException, so this method never
            // returns null.
            if (result == null)
            {
                throw new FileNotFoundException("Cannot determine active Project file in directory '" + directoryPath + "'.");
            }

            return result;
        }
    }
}
