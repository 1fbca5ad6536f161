#region Using directives
using System;
using System.Linq;
using System.IO;
using BelneVel.KrcFileLib.Implementation;
#endregion

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Helpers for KRC Directory operations
    /// /// </summary>
    /// <remarks>
    /// The methods in this container expanded the self::KRCSyncFileCommands methods.
    /// </remarks>
    public static class KRCDirectory
    {
        /// <summary>
        /// Creates all directories and subdirectories in the specified path
        /// unless they already exist. 
        /// </summary>
        /// <param name="path">
        /// The directory to create. 
        /// The directory specified by path can be absolute or relative to the calling file.
        /// (Note that if you specify a relative directory, it persists only as long as the calling file.
        /// It is allocated within the calling files directory structure and is automatically removed 
        /// when the calling file finishes executing.) 
        /// </param>
        /// <returns>
        /// The last directory specified in path. 
        /// </returns>
        public static KRCDirectoryInfo CreateDirectory(
            string path)
        {
            // The KRCDirectoryInfo constructor rejects null, empty and absolute KRC mirror paths
            // before anything is created.
            var krcDir = new KRCDirectoryInfo(path);
            krcDir.Create();
            return krcDir;
        }

        /// <summary>
        /// Deletes an directory and its contents.
        /// </summary>
        /// <param name="path">The name of the directory to remove.</param>
        public static void Delete(
            string path)
        {
            // Disk paths are deleted recursively, together with their contents.
            if (SystemInfo.IsKRCPath(path))
            {
                KRCSyncFileCommands.Delete(path, true);
            }
            else
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Deletes an directory and its contents.
        /// </summary>
        /// <param name="path">The name of the directory to remove.</param>
        /// <param name="noKrlAnalysis">Flag to skip KRL specific analysis</param>
        public static void Delete(
            string path,
            bool noKrlAnalysis)
        {
            if (SystemInfo.IsKRCPath(path))
            {
                // The values are cast straight to DeleteFlags. Both include 0x01, and
                // noKrlAnalysis adds the 0x2000 bit on top.
                var flags = (DeleteFlags)(noKrlAnalysis ? 0x02001 : 0x01);
                KRCSyncFileCommands.Delete(path, flags);
            }
            else
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Determines whether the given path refers to an existing directory on disk.
        /// </summary>
        /// <param name="path">The path to test. </param>
        /// <returns>
        /// true if path refers to an existing directory; 
        /// otherwise false if the directory doesn't exist or if an error occurs when 
        /// trying to determine if the specified directory exists.
        /// </returns>
        public static bool Exists(
            string path)
        {
            // The path is expanded to its absolute form first, because Directory.Exists only
            // checks the local file system.
            var absPath = SystemInfo.ExpandToAbsoluteKRCPath(path);
            return Directory.Exists(absPath);
        }

        /// <summary>
        /// Gets the creation date and time of a directory.
        /// </summary>
        /// <param name="path">The path of the directory for which to obtain create date and time information.</param>
        /// <returns>A DateTime structure set to the creation date and time for the specified directory. This value is expressed in local time.</returns>
        public static DateTime GetCreationTime(
            string path)
        {
            // Directory timestamps come from the same KRCFile helper that serves files.
            return KRCFile.GetCreationTime(path);
        }

        /// <summary>
        /// Gets the names of subdirectories in the specified directory.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <returns>
        /// An array of relative paths, or an empty array if no directories are found.
        /// </returns>
        public static string[] GetDirectories(
            string path)
        {
            // Defaults: every name ("*"), top level only, Legacy path format.
            return GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Gets the names of subdirectories (including their paths) that match the
        /// specified search pattern in the current directory.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of directories in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <returns>
        /// An array of relative paths, or an empty array if no directories are found.
        /// The array elements are sorted in alphabetical order.
        /// </returns>
        public static string[] GetDirectories(
            string path,
            string searchPattern)
        {
            return GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Gets the names of subdirectories (including their paths) that match the
        /// specified search pattern in the current directory, and optionally searches subdirectories.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of directories in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <param name="searchOption">
        /// One of the enumeration values that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories. 
        /// </param>
        /// <returns>
        /// An array of relative paths, or an empty array if no directories are
        /// found. The array elements are sorted in alphabetical order.
        /// </returns>
        public static string[] GetDirectories(
            string path,
            string searchPattern,
            SearchOption searchOption)
        {
            // Legacy mode leaves the names in the form each branch produces them.
            return GetDirectories(path, searchPattern, searchOption, PathMode.Legacy);
        }

        /// <summary>
        /// Gets the names of subdirectories (including their paths) that match the
        /// specified search pattern in the current directory, and optionally searches subdirectories.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of directories in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <param name="searchOption">
        /// One of the enumeration values that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories. 
        /// </param>
        /// <returns>
        /// An array of relative paths, or an empty array if no directories are
        /// found. The array elements are sorted in alphabetical order.
        /// </returns>
        public static string[] GetDirectories(
            string path,
            string searchPattern,
            SearchOption searchOption,
            PathMode mode)
        {
            // Argument checks run in this order. A null argument throws ArgumentNullException, and
            // an empty one throws ArgumentOutOfRangeException.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (path == string.Empty)
            {
                throw new ArgumentOutOfRangeException("path", path, "path is empty!");
            }

            if (searchPattern == null)
            {
                throw new ArgumentNullException("searchPattern");
            }

            if (searchPattern == string.Empty)
            {
                throw new ArgumentOutOfRangeException("searchPattern", searchPattern, "searchPattern is empty!");
            }

            // Absolute KRC mirror paths are refused, so KRC content is only reached through KRC
            // paths.
            if (SystemInfo.IsAbsoluteKRCPath(path))
            {
                throw new ArgumentOutOfRangeException("path", path,
                    "Direct mirror file Access Not allowed!");
            }

            string[] dirs;
            if (SystemInfo.IsKRCPath(path))
            {
                // The pattern is appended to the path with Path.Combine, and an empty pattern
                // leaves the path unchanged. "KRC:\R1" with "*" becomes "KRC:\R1", while "*.src"
                // gives "KRC:\R1\*.src".
                if (searchPattern =="*")
                    searchPattern=string.Empty;

                // NameList fills this out parameter as well, but only the directory list is
                // returned.
                string[] files;
                var flags = searchOption == SearchOption.TopDirectoryOnly
                    ? ItemListFlags.Default
                    : ItemListFlags.Recursive;

                // Only directories are requested, and the recursion choice is passed on through
                // the flags.
                dirs = KRCSyncFileCommands.NameList(
                    Path.Combine(path,searchPattern),
                    ItemTypes.AllDirectories, flags, out files);

                // convert to expected comparison format
                if (mode == PathMode.Absolute)
                {
                    dirs = dirs.Select(n => Path.Combine(path, n).TrimEnd('\\')).ToArray();
                }
                else if (mode == PathMode.Relative)
                {
                    dirs = dirs.Select(n => n.TrimEnd('\\')).ToArray();
                }
            }
            else
            {
                // Directory.GetDirectories returns entries prefixed with the search path. Only
                // Relative mode changes them.
                dirs = Directory.GetDirectories(path, searchPattern, searchOption);
                // convert to expected comparison format
                if (mode == PathMode.Relative)
                {
                    // The given path plus one separator is cut off. For "C:\Data" that is 7 + 1 = 8
                    // characters, so "C:\Data\Sub" becomes "Sub".
                    var absPathLen = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1;
                    dirs = dirs.Select(n => n.Remove(0, absPathLen)).ToArray();
                }
            }

            return dirs;
        }

        /// <summary>
        /// Gets the names of files in the specified directory.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <returns>
        /// An array of the relative path of files in the current directory, or an empty array if no files are found.
        /// </returns>
        public static string[] GetFiles(
            string path)
        {
            return GetFiles(path, "*", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Gets the names of files (including their paths) that match the
        /// specified search pattern in the current directory.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of files in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <returns>
        /// An array of the relative path of files in the current directory 
        /// that match the specified search pattern, or an empty array if no files are found.
        /// </returns>
        public static string[] GetFiles(
            string path,
            string searchPattern)
        {
            return GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Gets the names of files (including their paths) that match the
        /// specified search pattern in the current directory, and optionally searches subdirectories.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of files in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <param name="searchOption">
        /// One of the enumeration values that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories. 
        /// </param>
        /// <returns>
        /// An array of the relative path of files in the current directory and, 
        /// if specified, its subdirectories, that match the specified search pattern, 
        /// or an empty array if no files are found.
        /// </returns>
        public static string[] GetFiles(
            string path,
            string searchPattern,
            SearchOption searchOption)
        {
            // Defaults: Legacy path format, no expansion, PFC entries included.
            return GetFiles(path, searchPattern, searchOption, PathMode.Legacy, false);
        }

        /// <summary>
        /// Gets the names of files (including their paths) that match the
        /// specified search pattern in the current directory, and optionally searches subdirectories.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of files in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <param name="searchOption">
        /// One of the enumeration values that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories. 
        /// </param>
        /// <param name="mode">Path mode for returned file list format.</param>
        /// <param name="expanded">
        /// Mark if the given path should expanded to the file system resource root.
        /// For relative KRC paths the path will be expanded to the KRC: root.
        /// </param>
        /// <returns>
        /// An array of the relative path of files in the current directory and, 
        /// if specified, its subdirectories, that match the specified search pattern, 
        /// or an empty array if no files are found.
        /// </returns>
        public static string[] GetFiles(
            string path,
            string searchPattern,
            SearchOption searchOption,
            PathMode mode,
            bool expanded)
        {
            return GetFiles(path, searchPattern, searchOption, mode, expanded, false);
        }
        
        /// <summary>
        /// Gets the names of files (including their paths) that match the
        /// specified search pattern in the current directory, and optionally searches subdirectories.
        /// </summary>
        /// <param name="path">The path to the directory to search.</param>
        /// <param name="searchPattern">
        /// The search string to match against the names of files in path.
        /// The parameter cannot end in two periods ("..") or contain two periods ("..")
        /// followed by DirectorySeparatorChar or AltDirectorySeparatorChar, 
        /// nor can it contain any of the characters in InvalidPathChars. 
        /// </param>
        /// <param name="searchOption">
        /// One of the enumeration values that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories. 
        /// </param>
        /// <param name="mode">Path mode for returned file list format.</param>
        /// <param name="expanded">
        /// Mark if the given path should expanded to the file system resource root.
        /// For relative KRC paths the path will be expanded to the KRC: root.
        /// </param>
        /// <param name="exludePfc">Mark if only potential real files should be returned.</param>
        /// <returns>
        /// An array of the relative path of files in the current directory and, 
        /// if specified, its subdirectories, that match the specified search pattern, 
        /// or an empty array if no files are found.
        /// </returns>
        public static string[] GetFiles(
            string path,
            string searchPattern,
            SearchOption searchOption,
            PathMode mode,
            bool expanded,
            bool exludePfc)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (path == string.Empty)
            {
                throw new ArgumentOutOfRangeException("path", path, "path is empty!");
            }

            if (searchPattern == null)
            {
                throw new ArgumentNullException("searchPattern");
            }

            if (searchPattern == string.Empty)
            {
                throw new ArgumentOutOfRangeException("searchPattern", searchPattern, "searchPattern is empty!");
            }

            if (SystemInfo.IsAbsoluteKRCPath(path))
            {
                throw new ArgumentOutOfRangeException("path", path,
                    "Direct mirror file Access Not allowed!");
            }

            string[] files;
            if (SystemInfo.IsKRCPath(path))
            {
                // "*" is turned into an empty pattern for the same Path.Combine reason as in
                // GetDirectories.
                if (searchPattern =="*")
                    searchPattern=string.Empty;

                string[] dirs;
                var flags = searchOption == SearchOption.TopDirectoryOnly
                    ? ItemListFlags.Default
                    : ItemListFlags.Recursive;
                // The expanded and exludePfc options only add NameList flags. The disk branch
                // ignores both.
                flags = expanded
                    ? flags | ItemListFlags.Expand
                    : flags;
                flags = exludePfc ? flags | ItemListFlags.NoPFC : flags;


                // Only files are requested, and the directory list NameList fills is discarded.
                files = KRCSyncFileCommands.NameList(
                    Path.Combine(path, searchPattern),
                    ItemTypes.AllFiles, flags, out dirs);

                // convert to expected comparison format
                if (mode == PathMode.Absolute)
                {
                    files =
                        files.Select(n => Path.Combine(path, n)).ToArray();
                }
            }
            else
            {
                files = Directory.GetFiles(path, searchPattern, searchOption);
                // convert to expected comparison format
                if (mode == PathMode.Relative)
                {
                    // The given path plus one separator is cut off, as in GetDirectories.
                    // "C:\Data\a.txt" becomes "a.txt".
                    var absPathLen = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1;
                    files =
                        files.Select(n => n.Remove(0, absPathLen)).ToArray();
                }
            }

            return files;
        }

        /// <summary>
        /// Gets the names of all files and directories in a specified directory.
        /// </summary>
        /// <param name="path">The path of the directory to search.</param>
        /// <returns>An array of relative paths of files and directories in the specified directory.</returns>
        public static string[] GetFileSystemEntries(
            string path)
        {
            return GetFileSystemEntries(path, "*", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns an array of all the file names and directory names that match a search pattern in a specified path.
        /// </summary>
        /// <param name="path">The path of the directory to search.</param>
        /// <param name="searchPattern">
        /// The string to match against the names of files in path. The parameter 
        /// cannot end in two periods ("..") or contain two periods ("..") followed by DirectorySeparatorChar 
        /// or AltDirectorySeparatorChar, nor can it contain any of the characters in InvalidPathChars.
        /// </param>
        /// <returns>An array of the relative paths of files and directories that match the specified search criteria.</returns>
        public static string[] GetFileSystemEntries(
            string path,
            string searchPattern)
        {
            return GetFileSystemEntries(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns an array of all the file names and directory names that match a search
        /// pattern in a specified path, and optionally searches subdirectories.
        /// </summary>
        /// <param name="path">The path of the directory to search.</param>
        /// <param name="searchPattern">
        /// The string to match against the names of files in path. The parameter 
        /// cannot end in two periods ("..") or contain two periods ("..") followed by DirectorySeparatorChar 
        /// or AltDirectorySeparatorChar, nor can it contain any of the characters in InvalidPathChars.
        /// </param>
        /// <param name="searchOption">
        /// One of the enumeration values that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories. 
        /// </param>
        /// <returns>An array of the relative paths of files and directories that match the specified search criteria.</returns>
        public static string[] GetFileSystemEntries(
            string path,
            string searchPattern,
            SearchOption searchOption)
        {
            // Two separate listings, each running its own argument checks, in Legacy format.
            // Entries that change between the two calls may be missing or listed inconsistently.
            var dirs = GetDirectories(path, searchPattern, searchOption);
            var files = GetFiles(path, searchPattern, searchOption);

            // Directories fill the front of the result, and files follow at index dirs.Length.
            var ret = new string[dirs.Length + files.Length];
            dirs.CopyTo(ret, 0);
            files.CopyTo(ret, dirs.Length);

            return ret;
        }

        /// <summary>
        /// Returns the date and time the specified file or directory was last accessed.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain access date and time information.</param>
        /// <returns>
        /// A DateTime structure set to the date and time that the specified file or directory was last accessed. 
        /// This value is expressed in local time.
        /// </returns>
        public static DateTime GetLastAccessTime(
            string path)
        {
            return KRCFile.GetLastAccessTime(path);
        }

        /// <summary>
        /// Returns the date and time the specified file or directory was last written to.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain write date and time information.</param>
        /// <returns>
        /// A DateTime structure set to the date and time that the specified file or directory was last written to. 
        /// This value is expressed in local time.
        /// </returns>
        public static DateTime GetLastWriteTime(
            string path)
        {
            return KRCFile.GetLastWriteTime(path);
        }

        /// <summary>
        /// Moves a file or a directory and its contents to a new location.
        /// </summary>
        /// <param name="path">The path of the directory to rename. path cannot be the root directory or a volume.</param>
        /// <param name="destination">
        /// The path to the new location for path. 
        /// If path specifies a directory, destDirName cannot be the path of an existing directory or file.
        /// </param>
        public static void Move(
            string path,
            string destination)
        {
            // The constructor validates the source path, and MoveTo picks the KRC or disk move.
            new KRCDirectoryInfo(path).MoveTo(destination);
        }

    }
}
