#region Using directives
using System;
using System.Globalization;
using System.IO;

using BelneVel.KrcEventLog;
using BelneVel.KrcFileLib.Implementation;
using BelneVel.Common.XmlResources;
#endregion

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Provides properties and instance methods for the creation, copying, deletion, moving, 
    /// and enumeration of files in the KRC file system. This class cannot be inherited.
    /// </summary>
    public class KRCDirectoryInfo : FileSystemInfo
    {
        #region Variables

        private readonly bool isKrcFile;
        private readonly string krcPath;
        private readonly string name;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the KRCDirectoryInfo class on the specified path.
        /// </summary>
        /// <param name="path">The full path of the directory.</param>
        public KRCDirectoryInfo(string path)
        {
            // Same checks and exceptions as KRCDirectory: null, empty, then absolute KRC mirror
            // paths.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (path == string.Empty)
            {
                throw new ArgumentOutOfRangeException("path", path, "path is empty!");
            }

            if (SystemInfo.IsAbsoluteKRCPath(path))
            {
                throw new ArgumentOutOfRangeException("path", path,
                    "Direct mirror file Access Not allowed!");
            }
            // The path is kept exactly as passed, so that ToString returns it.
            OriginalPath = path;
            if (SystemInfo.IsKRCPath(path, true))
            {
                // The KRC form is derived first, and the disk path is derived from that KRC form
                // rather than from the raw input.
                krcPath = SystemInfo.ExpandToKRCPath(path);
                FullPath = SystemInfo.ExpandToAbsoluteKRCPath(krcPath);
                isKrcFile = true;
            }
            else
            {
                FullPath = Path.GetFullPath(path);
            }

            // Trailing separators are trimmed first because Path.GetFileName returns "" for
            // "C:\Data\Sub\". After trimming, Name is "Sub".
            name = Path.GetFileName(FullPath.TrimEnd('\\', '/'));
        }

        #endregion

        #region Properties, Indexers, Member and Functions

        /// <summary>
        /// Gets a value indicating whether the directory exists.
        /// </summary>
        public override bool Exists
        {
            get
            {
                // The check runs against the disk path, for KRC directories as well.
                return Directory.Exists(FullPath);
            }
        }

        /// <summary>
        /// Gets the full path of the directory.
        /// </summary>
        public override string FullName
        {
            get
            {
                if (!isKrcFile)
                    return FullPath;

                return krcPath;
            }
        }

        /// <summary>
        /// Gets the name of this DirectoryInfo instance.
        /// </summary>
        public override string Name
        {
            get
            {
                return name;
            }
        }


        /// <summary>
        /// Gets the parent directory of a specified directory.
        /// </summary>
        public KRCDirectoryInfo Parent
        {
            get
            {
                // For a KRC directory this works on the KRC form. Path.GetDirectoryName returns
                // null at a root, which gives a null Parent.
                var parentPath = Path.GetDirectoryName(FullName);
                return parentPath == null ? null : new KRCDirectoryInfo(parentPath);
            }
        }


        /// <summary>
        /// Gets the root portion of a directory.
        /// </summary>
        public KRCDirectoryInfo Root
        {
            get
            {
                // Every KRC directory reports the same fixed root.
                var rootPath = isKrcFile ? "KRC:\\" : Path.GetPathRoot(FullName);
                return rootPath == null ? null : new KRCDirectoryInfo(rootPath);
            }
        }

        /// <summary>
        /// Creates a directory.
        /// </summary>
        public void Create()
        {
            // Creates on the disk path for KRC directories as well. Directory.CreateDirectory does
            // nothing if the directory already exists.
            Directory.CreateDirectory(FullPath);
        }

        /// <summary>
        /// Creates a subdirectory or subdirectories on the specified path. The specified path can be relative to this instance of the DirectoryInfo class.
        /// </summary>
        /// <param name="path"> The specified path. This cannot be a different disk volume or Universal Naming Convention (UNC) name.</param>
        /// <returns>The last directory specified in path.</returns>
        public KRCDirectoryInfo CreateSubdirectory(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // The combined path is resolved, so ".." segments are applied before the prefix check
            // below.
            string compileDir = Path.GetFullPath(Path.Combine(FullPath, path));

            // The resolved path must begin with FullPath, compared case-insensitively. With
            // FullPath "C:\Data", the argument "..\Other" resolves to "C:\Other" and throws.
            if (String.Compare(FullPath, 0, compileDir, 0, FullPath.Length,
                       true, CultureInfo.InvariantCulture) != 0)
                throw new ArgumentException("Argument_InvalidSubPath", path);

            Directory.CreateDirectory(compileDir);

            return new KRCDirectoryInfo(isKrcFile
                ? Path.Combine(krcPath, compileDir.Substring(FullPath.Length).TrimStart('\\', '/'))
                : compileDir);
        }

        /// <summary>
        /// Deletes this DirectoryInfo if it is empty.
        /// </summary>
        public override void Delete()
        {
            // Same routing as KRCDirectory.Delete. Disk directories are removed non-recursively.
            if (isKrcFile)
            {
                KRCSyncFileCommands.Delete(FullName, true);
            }
            else
            {
                Directory.Delete(FullName, false);
            }
        }

        /// <summary>
        /// Deletes this DirectoryInfo if it is empty.
        /// </summary>
        public void Delete(bool noKrlAnalysis)
        {
            if (isKrcFile)
            {
                // Same DeleteFlags values as KRCDirectory.Delete(path, noKrlAnalysis).
                var flags = (DeleteFlags)(noKrlAnalysis ? 0x02001 : 0x01);
                KRCSyncFileCommands.Delete(FullName, flags);
            }
            else
            {
                Directory.Delete(FullName, false);
            }
        }

        /// <summary>
        /// Returns the subdirectories of the current directory.
        /// </summary>
        /// <returns>An array of DirectoryInfo objects.</returns>
        public KRCDirectoryInfo[] GetDirectories()
        {
            return GetDirectories("*", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns an array of directories in the current DirectoryInfo that match the given search pattern.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of directories.</param>
        /// <returns>An array of type DirectoryInfo matching searchPattern</returns>
        public KRCDirectoryInfo[] GetDirectories(string searchPattern)
        {
            return GetDirectories(searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns an array of directories in the current DirectoryInfo matching the given search criteria and using a value to determine whether to search subdirectories.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of directories.</param>
        /// <param name="searchOption">One of the enumeration values that specifies whether the search operation should include only the current directory or should include all subdirectories. </param>
        /// <returns>An array of type DirectoryInfo matching searchPattern.</returns>
        public KRCDirectoryInfo[] GetDirectories(string searchPattern, SearchOption searchOption)
        {
            // Names come back in Legacy format and are joined to FullName to build each entry.
            var dirs = KRCDirectory.GetDirectories(FullName, searchPattern, searchOption);
            var krcDirs = new KRCDirectoryInfo[dirs.Length];
            for (var i = 0; i < dirs.Length; i++)
            {
                krcDirs[i] = new KRCDirectoryInfo(Path.Combine(FullName, dirs[i]));
            }
            return krcDirs;
        }

        /// <summary>
        /// Returns a file list from the current directory.
        /// </summary>
        /// <returns>An array of type FileInfo.</returns>
        public KRCFileInfo[] GetFiles()
        {
            return GetFiles("*", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns a file list from the current directory matching the given search pattern.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of files. This parameter can contain a combination of valid literal and wildcard characters, but it doesn't support regular expressions.</param>
        /// <returns>An array of type File.</returns>
        public KRCFileInfo[] GetFiles(string searchPattern)
        {
            return GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns a file list from the current directory matching the given search pattern and using a value to determine whether to search subdirectories.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of files.</param>
        /// <param name="searchOption">One of the enumeration values that specifies whether the search operation should include only the current directory or should include all subdirectories. </param>
        /// <returns>An array of type File.</returns>
        public KRCFileInfo[] GetFiles(string searchPattern, SearchOption searchOption)
        {
            return GetFiles(searchPattern, searchOption, PathMode.Legacy, false);
        }

        /// <summary>
        /// Returns a file list from the current directory matching the given search pattern and using
        /// a value to determine whether to search subdirectories and displaying the paths in the specified mode.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of files.</param>
        /// <param name="searchOption">One of the enumeration values that specifies whether the search operation should include only the current directory or should include all subdirectories. </param>
        /// <param name="pathMode">Select the format of the returned paths.</param>
        /// <param name="expanded">Flag for path expansion.</param>
        /// <returns>An array of type File.</returns>
        public KRCFileInfo[] GetFiles(string searchPattern, SearchOption searchOption, PathMode pathMode, bool expanded)
        {
            var files = KRCDirectory.GetFiles(FullName, searchPattern, searchOption, pathMode, expanded);
            var krcFiles = new KRCFileInfo[files.Length];

            for (var i = 0; i < files.Length; i++)
            {
                // Expanded lists already hold usable paths. All others are joined to FullName.
                var file = expanded
                    ? files[i]
                    : Path.Combine(FullName, files[i]);
                krcFiles[i] = new KRCFileInfo(file);
            }
            return krcFiles;
        }

        /// <summary>
        /// Returns an array of strongly typed FileSystemInfo entries representing all the files and subdirectories in a directory.
        /// </summary>
        /// <returns>An array of strongly typed FileSystemInfo entries.</returns>
        public FileSystemInfo[] GetFileSystemInfos()
        {
            return GetFileSystemInfos("*", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Returns an array of strongly typed FileSystemInfo entries representing all the files and subdirectories in a directory that match a specified search pattern.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of subdirectories and files. This parameter can contain a combination of valid literal path and wildcard (* and ?) characters (see Remarks), but doesn't support regular expressions.</param>
        /// <returns>An array of strongly typed FileSystemInfo entries that match the search pattern.</returns>
        public FileSystemInfo[] GetFileSystemInfos(string searchPattern)
        {
            return GetFileSystemInfos(searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Retrieves an array of strongly typed FileSystemInfo objects representing the files and subdirectories that match the specified search criteria.
        /// </summary>
        /// <param name="searchPattern">The search string to match against the names of subdirectories and files. This parameter can contain a combination of valid literal path and wildcard (* and ?) characters, but doesn't support regular expressions. </param>
        /// <param name="searchOption">One of the enumeration values that specifies whether the search operation should include all subdirectories or only the current directory.</param>
        /// <returns>An array of strongly typed FileSystemInfo entries that match the search patterns.</returns>
        public FileSystemInfo[] GetFileSystemInfos(string searchPattern, SearchOption searchOption)
        {
            // Directories come first in the result, then files.
            var dirs = GetDirectories(searchPattern, searchOption);
            var files = GetFiles(searchPattern, searchOption);

            var ret = new FileSystemInfo[dirs.Length + files.Length];

            for (var i = 0; i < dirs.Length; i++)
            {
                ret[i] = dirs[i];
            }

            for (var i = 0; i < files.Length; i++)
            {
                ret[i + dirs.Length] = files[i];
            }

            return ret;

        }

        /// <summary>
        /// Moves a DirectoryInfo instance and its contents to a new path. 
        /// </summary>
        public void MoveTo(string destinationDirectory)
        {
            if (isKrcFile)
            {
                // The KRC move gets the destination with a trailing backslash and moves
                // recursively. The disk branch passes the destination as given.
                string newPath = Normalize(destinationDirectory);
                KRCSyncFileCommands.Move(FullName, newPath, CopyFlags.Recursive);
            }
            else
            {
                Directory.Move(FullName, destinationDirectory);
            }
        }

        /// <summary>
        /// Returns the original path that was passed by the user.
        /// </summary>
        public override string ToString()
        {
            // The path as passed, not the expanded one.
            return OriginalPath;
        }

        /// <summary>
        /// Adds one trailing backslash unless one is already there. "KRC:\R1\New" becomes
        /// "KRC:\R1\New\".
        /// </summary>
        string Normalize(string path)
        {
            if (path.EndsWith("\\"))
                return path;

            return string.Format("{0}\\", path);
        }

        #endregion
    }
}
