/*
 * Checks file and directory paths before files are written, using a read-only test, Windows length
 * limits and a syntax check. The boolean checks log each failure both to a local logger and to
 * MessageLogger, under a resource key with the path as argument. IsPathValid does not log; it
 * returns a message text instead, and an empty string means the path is valid.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.Helper
{
    using System.IO;

    public static class PathValidator
    {
        private static readonly LoggingAbstraction Logger = new DefaultLogger();

        public static bool CheckIfFileIsReadonly(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            // A missing file yields false, so this reports only files that exist and are
            // write-protected.
            if (fileInfo.Exists && fileInfo.IsReadOnly)
            {
                Logger.WriteError("CreatingOnWriteprotectedFile", path);
                MessageLogger.WriteError("General", "CreatingFailedWriteProtected", "BelneVel.OptionPackageEditor.Properties.Resources", path);
                return true;
            }

            return false;
        }

        public static bool CheckDirectoryPathLength(string path)
        {
            // Null or empty counts as invalid but is not logged.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // 247 keeps a directory path under the Windows limit of 248 characters for directory
            // names, so a path of 248 characters is rejected.
            if (path.Length > 247)
            {
                Logger.WriteError("DirectoryNameToLongMessage", path);
                MessageLogger.WriteError("General", "DirectoryNameToLongMessage", "BelneVel.OptionPackageEditor.Properties.Resources", path);
                return false;
            }

            return true;
        }

        public static bool CheckFilePathLength(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // 259 is the Windows MAX_PATH of 260 less the terminating null, so a path of 260
            // characters fails.
            if (path.Length > 259)
            {
                Logger.WriteError("PathToLongMessage", path);
                MessageLogger.WriteError("General", "PathToLongMessage", "BelneVel.OptionPackageEditor.Properties.Resources", path);
                return false;
            }

            return true;
        }

        public static string IsPathValid(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return Resources.EmptyPath;
            }

            if (fileName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                return Resources.PathNotValid;
            }

            // Rejects a relative name that starts with a drive separator but no drive letter, such
            // as ":\data"; IsPathRooted returns false for it.
            if (!Path.IsPathRooted(fileName) && fileName.IndexOf(":\\", StringComparison.InvariantCulture) == 0)
            {
                return Resources.PathNotValid;
            }

            // Only the final segment, as returned by GetFileName, is tested against the stricter
            // set of file name characters.
            if (Path.GetFileName(fileName).IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                return Resources.FileNameIsNotValid;
            }

            // FileInfo throws ArgumentException, NotSupportedException (a colon inside a segment) or
            // PathTooLongException on malformed paths the checks above miss; only the exception
            // matters, the directory name is discarded.
            try
            {
                var fileAbsolutPath = new FileInfo(fileName).DirectoryName;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return Resources.PathNotValid;
            }

            // An empty string signals success; callers compare the result against it rather than
            // against a boolean.
            return string.Empty;
        }
    }
}
