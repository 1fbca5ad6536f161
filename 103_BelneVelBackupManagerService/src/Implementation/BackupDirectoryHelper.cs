/*
 * Checks that backup and restore locations can actually be reached, and turns file-system
 * exceptions into the service's own backup exceptions, each carrying a BackupManagerError code and
 * the path. Backup directories are probed or created under a Polly policy that retries on
 * IOException. The option-package lookup first builds a default path ending in OptionPackages,
 * then walks up the directory tree for a populated one, also under retry. Restore directories are
 * probed once with File.GetAttributes and no retry, and every failure is logged through LogHelper
 * before the wrapping exception is thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;

using JetBrains.Annotations;

using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Enums;

using Polly;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    /// Helps to detect problems with file access of backup directories
    /// </summary>
    public class BackupDirectoryHelper
    {
        /// <summary>
        /// This method is used to open and close the directory once in a loop with ShortRetryCount and ShortRetrySleep.
        /// Another thread (e.g. Explorer) may lock the directory in between during this method is executed.
        /// </summary>
        /// <param name="dirPath">path to directory which needs to be accessed</param>
        public static void EnsureBackupDirectoryAccess(string dirPath)
        {
            // The policy retries only IOException and its subclasses, such as
            // DirectoryNotFoundException and PathTooLongException, three times with waits of 33,
            // 66 and 99 ms, so up to four attempts run. Each failed attempt is logged as a
            // warning, and the predicate always returns true. If the last attempt still fails, the
            // exception leaves Execute and is mapped by the catch blocks below.
            try
            {
                // lock-Problem und "existiert die BackupDir nicht" --> Polly-Handle: IOExeption retryen
                // hoche Wartezeit 33ms, damit der gemeinsame Lock ww serieller Zugriffe rechtzeitig greift
                Policy.Handle<IOException>(delegate(IOException ex)
                {
                    LogHelper.WriteWarning($"{ex.GetType()} during Retry ensure access to directory '{dirPath}'. Error: {ex.Message}");
                    return true;
                })
                .WaitAndRetry(3, count => TimeSpan.FromMilliseconds(count * 33))
                .Execute(() => EnsureDirInternal(dirPath));
            }
            catch (SecurityException ex)
            {
                // SecurityException is not in the retry filter, so it surfaces from the first
                // attempt.
                LogHelper.WriteError("SecurityException while creating directory '" + dirPath + "'. Error: " + ex.Message);
                throw new BackupSecurityException(BackupManagerError.BackupPathNotPossible, ex, dirPath);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PathTooLongException)
            {
                // PathTooLongException derives from IOException, so this filter must stay ahead of
                // the IOException one, or an overlong path would be reported as an I/O failure
                // instead of a configuration error.
                LogHelper.WriteError($"{ex.GetType()} while creating directory '{dirPath}'. Error: {ex.Message}");
                throw new BackupInvalidConfigurationException(BackupManagerError.BackupPathNotPossible, ex, dirPath);
            }
            catch (Exception ex) when (ex is DirectoryNotFoundException || ex is IOException)
            {
                LogHelper.WriteError($"{ex.GetType()} while creating directory '{dirPath}'. Error: {ex.Message}");
                throw new BackupIOException(BackupManagerError.BackupPathNotPossible, ex, dirPath);
            }
            catch (UnauthorizedAccessException ex)
            {
                // UnauthorizedAccessException is not an IOException, so access denial is not
                // retried.
                LogHelper.WriteError("UnauthorizedAccessException while creating directory '" + dirPath + "'. Error: " + ex.Message);
                throw new BackupPermissionException(BackupManagerError.BackupPathNotPossible, ex, dirPath);
            }
        }

        /// <summary>
        /// Proves access by touching the directory: an existing one has its subdirectories listed,
        /// which throws if it cannot be read, and a missing one is created; the listing itself is
        /// discarded.
        /// </summary>
        private static void EnsureDirInternal(string dirPath)
        {
            LogHelper.WriteVerbose("Ensure Directory Access to '" + dirPath + "':");
            if (Directory.Exists(dirPath))
            {
                LogHelper.WriteVerbose("Directory '" + dirPath + "' already exists. GetDirectories()");
                Directory.GetDirectories(dirPath);
            }
            else
            {
                LogHelper.WriteVerbose("Directory '" + dirPath + "' does not exists. CreateDirectory()");
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// Checks the root path for a second level of option package directories
        /// </summary>
        public static string GetKopBackupDirectory([NotNull] string kopBackupStorage)
        {
            // Trailing separators are stripped only for the suffix test, which ignores case. For
            // example, "D:\Backup\" becomes "D:\Backup" and fails the test, so the default becomes
            // "D:\Backup\OptionPackages", while "D:\Backup\OptionPackages\" passes and keeps its
            // trimmed form.
            var returnFinalPath = kopBackupStorage.TrimEnd(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            if (!returnFinalPath.EndsWith(@"OptionPackages", true, CultureInfo.InvariantCulture))
            {
                returnFinalPath = Path.Combine(kopBackupStorage, "OptionPackages");
            }
            try
            {
                var searchDir = new DirectoryInfo(returnFinalPath);
                var optionPackageDirectory = string.Empty;
                // Uses the same retry scheme as backup directory access, and the captured local
                // receives the result of the successful attempt.
                Policy.Handle<IOException>(delegate(IOException ex)
                {
                    LogHelper.WriteWarning(
                        $"{ex.GetType()} while retry looking for KOP backup directory '{searchDir.FullName}'. Error: {ex.Message}");
                    return true;
                })
                .WaitAndRetry(3, count => TimeSpan.FromMilliseconds(count * 33))
                .Execute(() => optionPackageDirectory = RecursivelyLookForOptionPackageDirectory(searchDir));

                // An empty result means no populated OptionPackages directory exists anywhere up
                // the tree, so the default path computed above is returned whether or not it
                // exists.
                returnFinalPath = string.IsNullOrEmpty(optionPackageDirectory) ? returnFinalPath : optionPackageDirectory;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is PathTooLongException)
            {
                LogHelper.WriteError(
                    $"{ex.GetType()} while looking for OptionPackageDirectory '{kopBackupStorage}'. Error: {ex.Message}");
                throw new BackupInvalidConfigurationException(BackupManagerError.BackupPathNotPossible, ex, kopBackupStorage);
            }
            catch (IOException ex)
            {
                LogHelper.WriteError(
                    $"{ex.GetType()} while looking for OptionPackageDirectory '{kopBackupStorage}'. Error: {ex.Message}");
                throw new BackupIOException(BackupManagerError.BackupPathNotPossible, ex, kopBackupStorage);
            }
            catch (SecurityException ex)
            {
                LogHelper.WriteError(
                    $"{ex.GetType()} while looking for OptionPackageDirectory '{kopBackupStorage}'. Error: {ex.Message}");
                throw new BackupSecurityException(BackupManagerError.BackupPathNotPossible, ex, kopBackupStorage);
            }
            return returnFinalPath;
        }

        /// <summary>
        /// Finds the full path of the last not-empty 'OptionPackages' directory in the passed directory by recursively searching it's parent.
        /// </summary>
        /// <param name="directory">The the base directory.</param>
        /// <returns>The not-empty OptionPackages directory if it can be found; else an empty string.</returns>
        public static string RecursivelyLookForOptionPackageDirectory(DirectoryInfo directory)
        {
            var candidateDirectory = directory;
            // The starting directory itself is the candidate when its full name already ends with
            // OptionPackages, ignoring case.
            if (!candidateDirectory.FullName.EndsWith("OptionPackages", StringComparison.InvariantCultureIgnoreCase))
            {
                candidateDirectory = new DirectoryInfo(Path.Combine(candidateDirectory.FullName, "OptionPackages"));
            }

            // A candidate qualifies only if it holds at least one subdirectory; files alone do not
            // count.
            if (candidateDirectory.Exists && candidateDirectory.GetDirectories().Any())
            {
                return candidateDirectory.FullName;
            }

            if (directory.Parent == null)
            {
                return string.Empty;
            }

            // Recursion moves up from the original directory, not from the candidate. Starting at
            // D:\A\B with nothing usable, it checks D:\A\B\OptionPackages, D:\A\OptionPackages and
            // D:\OptionPackages; the root then has no parent, so an empty string is returned. The
            // nearest populated match wins.
            return RecursivelyLookForOptionPackageDirectory(directory.Parent);
        }

        /// <summary>
        /// Validates a restore path with one attribute read and no retry. Access denial maps to
        /// NetworkAccessDenied, and every other caught failure maps to NetworkNoNetOrBadPath.
        /// </summary>
        internal static void EnsureRestoreDirectoryAccess([NotNull] string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            try
            {
                // use File.GetAttributes because it throws also for n network-not-available status; 
                // Directory.GetDirectories returns 0 directories then.
                File.GetAttributes(path);
            }
            catch (ArgumentException ex)
            {
                LogHelper.WriteError("ArgumentException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupInvalidConfigurationException(BackupManagerError.NetworkNoNetOrBadPath, ex, path);
            }
            catch (PathTooLongException ex)
            {
                LogHelper.WriteError("PathTooLongException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupInvalidConfigurationException(BackupManagerError.NetworkNoNetOrBadPath, ex, path); 
            }
            catch (NotSupportedException ex)
            {
                LogHelper.WriteError("NotSupportedException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupInvalidConfigurationException(BackupManagerError.NetworkNoNetOrBadPath, ex, path);
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // both must be caught before the general IOException clause. A missing file is
                // reported as bad configuration, while a missing directory counts as an I/O
                // failure.
                LogHelper.WriteError("FileNotFoundException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupInvalidConfigurationException(BackupManagerError.NetworkNoNetOrBadPath, ex, path);
            }
            catch (DirectoryNotFoundException ex)
            {
                LogHelper.WriteError("DirectoryNotFoundException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupIOException(BackupManagerError.NetworkNoNetOrBadPath, ex, path);
            }
            catch (IOException ex)
            {
                LogHelper.WriteError("IOException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupIOException(BackupManagerError.NetworkNoNetOrBadPath, ex, path);
            }
            catch (UnauthorizedAccessException ex)
            {
                LogHelper.WriteError("UnauthorizedAccessException while reading the directory '{0}', Error: {1}", path, ex.Message);
                throw new BackupPermissionException(BackupManagerError.NetworkAccessDenied, ex, path);
            }
        }
    }
}
