/*
 * Enumerates files and folders through the Win32 FindFirstFileW/FindNextFile calls and yields
 * lightweight entries that carry only a full path, a directory flag and an accessibility flag. The
 * public overloads all funnel into one private lazy iterator. They choose whether to recurse,
 * whether to include files and directories, and how to project each entry (the entry itself or its
 * path). A folder that cannot be opened is passed to a callback, which by default does nothing, so
 * such a folder simply yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    public class FastDirectory
    {
        /// <summary>
        /// Each overload turns SearchOption.AllDirectories into the recursive flag;
        /// TopDirectoryOnly lists just the immediate children.
        /// </summary>
        public static IEnumerable<FastFileSystemEntry> GetDirectories(string path, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return GetFileSystemInfo(path, searchOption == SearchOption.AllDirectories, false, true);
        }

        /// <summary>
        /// Same as the overload above, but reports to errorCallback the path of each folder whose
        /// search handle cannot be opened.
        /// </summary>
        public static IEnumerable<FastFileSystemEntry> GetDirectories(string path, Action<string> errorCallback, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return GetFileSystemInfo(path, searchOption == SearchOption.AllDirectories, false, true, f => f, errorCallback);
        }

        public static IEnumerable<string> GetDirectoryPaths(string path, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return GetFileSystemInfo(path, searchOption == SearchOption.AllDirectories, false, true, fastFileSystemInfo => fastFileSystemInfo.FullPath);
        }

        public static IEnumerable<string> GetFilePaths(string path, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return GetFileSystemInfo(path, searchOption == SearchOption.AllDirectories, true, false, fastFileSystemInfo => fastFileSystemInfo.FullPath);
        }

        public static IEnumerable<FastFileSystemEntry> GetFileSystemInfo(string path, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return GetFileSystemInfo(path, searchOption == SearchOption.AllDirectories, true, true);
        }

        public static IEnumerable<FastFileSystemEntry> GetFiles(string path, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return GetFileSystemInfo(path, searchOption == SearchOption.AllDirectories, true, false);
        }

        /// <summary>
        /// Probes with the pattern path\* and reports whether a search handle could be opened; the
        /// finally block closes the handle, so the probe leaves no search open.
        /// </summary>
        public static bool IsAccessible(string path)
        {
            var INVALID_HANDLE_VALUE = new IntPtr(-1);
            IntPtr findHandle = INVALID_HANDLE_VALUE;

            try
            {
                WIN32_FIND_DATAW findData;
                findHandle = Win32Natives.FindFirstFileW(path + @"\*", out findData);
                return findHandle != INVALID_HANDLE_VALUE;
            }
            finally
            {
                if (findHandle != INVALID_HANDLE_VALUE)
                {
                    Win32Natives.FindClose(findHandle);
                }
            }
        }

        private static IEnumerable<FastFileSystemEntry> GetFileSystemInfo(string path, bool recursive, bool includeFiles,
            bool includeDirectories)
        {
            return GetFileSystemInfo(path, recursive, includeFiles, includeDirectories, fastFileSystemInfo => fastFileSystemInfo, Swallow);
        }

        private static IEnumerable<T> GetFileSystemInfo<T>(string path, bool recursive, bool includeFiles,
            bool includeDirectories, Func<FastFileSystemEntry, T> factory)
        {
            return GetFileSystemInfo(path, recursive, includeFiles, includeDirectories, factory, Swallow);
        }

        /// <summary>
        /// As an iterator, this runs nothing until enumeration starts, and the finally block closes
        /// the search handle when enumeration ends or the enumerator is disposed early.
        /// </summary>
        private static IEnumerable<T> GetFileSystemInfo<T>(string path, bool recursive, bool includeFiles, bool includeDirectories, Func<FastFileSystemEntry, T> factory, Action<string> onInvalidHanlde)
        {
            var INVALID_HANDLE_VALUE = new IntPtr(-1);
            IntPtr findHandle = INVALID_HANDLE_VALUE;
            try
            {
                WIN32_FIND_DATAW findData;
                findHandle = Win32Natives.FindFirstFileW(path + @"\*", out findData);
                if (findHandle != INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        // The search also returns the current and parent directory markers;
                        // skipping them keeps them out of the results and stops endless recursion.
                        if (findData.cFileName == "." || findData.cFileName == "..")
                            continue;

                        // Adds a separator only when the path lacks one: C:\a plus b gives C:\a\b,
                        // while C:\ plus b gives C:\b.
                        string fullpath = $@"{path}{(path.EndsWith(@"\") ? string.Empty : @"\")}{findData.cFileName}";

                        bool isDir = (findData.dwFileAttributes & FileAttributes.Directory) != 0;

                        if (isDir)
                        {
                            // Starts true, so when directories are not included no probe is made
                            // and recursion is still attempted; a folder that cannot be opened is
                            // then reported through onInvalidHanlde.
                            bool isAccessible = true;
                            if (includeDirectories)
                            {
                                var probeHandle = INVALID_HANDLE_VALUE;
                                try
                                {
                                    // The probe reuses findData, which does no harm because the
                                    // current entry's name and attributes were already read and
                                    // FindNextFile refills it.
                                    probeHandle = Win32Natives.FindFirstFileW(fullpath + @"\*", out findData);
                                    isAccessible = (probeHandle != INVALID_HANDLE_VALUE);
                                }
                                finally
                                {
                                    if (probeHandle != INVALID_HANDLE_VALUE)
                                    {
                                        Win32Natives.FindClose(probeHandle);
                                    }
                                }

                                // Each directory is yielded before its contents, so results come
                                // in pre-order.
                                yield return factory(new FastFileSystemEntry(fullpath, isDirectory: true) {IsAccessible = isAccessible});
                            }

                            // Skipping folders the probe could not open avoids a second failing
                            // search on them.
                            if (recursive && isAccessible)
                            {
                                foreach (var info in GetFileSystemInfo<T>(fullpath, recursive, includeFiles,
                                    includeDirectories, factory, onInvalidHanlde))
                                {
                                    yield return info;
                                }
                            }
                        }
                        else if (includeFiles)
                        {
                            yield return factory(new FastFileSystemEntry(fullpath, isDirectory: false) {IsAccessible = true});
                        }
                    }
                    while (Win32Natives.FindNextFile(findHandle, out findData));
                }
                else
                {
                    // Reached when the folder itself cannot be searched, for example a missing
                    // path or one without read access.
                    onInvalidHanlde(path);
                }
            }
            finally
            {
                if (findHandle != INVALID_HANDLE_VALUE)
                {
                    Win32Natives.FindClose(findHandle);
                }
            }
        }

        private static void Swallow(string path)
        {
        }
    }

    /// <summary>
    /// Result entry of FastDirectory; IsAccessible can be set only inside this assembly, and files
    /// are always reported as accessible.
    /// </summary>
    [DebuggerDisplay("{FullPath}")]
    public class FastFileSystemEntry
    {
        public FastFileSystemEntry(string fullPath, bool isDirectory)
        {
            IsDirectory = isDirectory;
            FullPath = fullPath;
        }

        public bool IsDirectory { get; private set; }

        public bool IsAccessible { get; internal set; }

        public string FullPath { get; private set; }
    }
}
