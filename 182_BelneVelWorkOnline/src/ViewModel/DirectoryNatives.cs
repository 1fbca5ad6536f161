namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;

    using JetBrains.Annotations;

    /// <summary>
    /// Helper class that contains native method declarations for work with directories.
    /// </summary>
    public static class DirectoryNatives
    {
        /// <summary>
        /// Value FindFirstFile returns when it fails.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Determines whether specified directory is empty.
        /// </summary>
        /// <param name="fullName">The full name of the directory.</param>
        /// <returns>
        /// A value indicating whether the directory is empty.
        /// </returns>
        /// <exception cref="ArgumentNullException">All arguments are required.</exception>
        /// <exception cref="Exception">Getting the directory files failed.</exception>
        /// <exception cref="DirectoryNotFoundException">Directory does not exist.</exception>
        public static bool IsEmpty([NotNull] string fullName)
        {
            // Throws rather than treating a null path as a missing directory.
            if (fullName == null)
            {
                throw new ArgumentNullException("fullName");
            }

            // directory path must end with directory separator character for the FindFirstFile function to work.
            if (Directory.Exists(fullName))
            {
                // A trailing wildcard lists every entry in the directory; the separator is added
                // only when the path lacks one, so "C:\\dir" and "C:\\dir\\" both become
                // "C:\\dir\\*".
                string path = fullName;
                if (path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)))
                {
                    path += "*";
                }
                else
                {
                    path += System.IO.Path.DirectorySeparatorChar + "*";
                }

                WIN32_FIND_DATA findData;
                // Only the first entry needed to prove the directory is not empty is read, instead
                // of listing all entries.
                var findHandle = FindFirstFile(path, out findData);
                if (findHandle != INVALID_HANDLE_VALUE)
                {
                    try
                    {
                        bool empty = true;
                        // The "." and ".." entries are skipped; the loop stops at the first other
                        // entry or when no more entries remain.
                        do
                        {
                            if (findData.CFileName != "." && findData.CFileName != "..")
                            {
                                empty = false;
                            }
                        }
                        while (empty && FindNextFile(findHandle, out findData));

                        return empty;
                    }
                    finally
                    {
                        // The search handle is closed on every path, including an exception inside
                        // the loop.
                        FindClose(findHandle);
                    }
                }
                else
                {
                    // The last Win32 error is wrapped as the inner exception; FindFirstFile is
                    // declared with SetLastError so it is available.
                    throw new Exception("Failed to get directory first file", Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error()));
                }
            }
            else
            {
                // A missing path is reported as not found rather than as empty.
                throw new DirectoryNotFoundException();
            }
        }

        /// <summary>
        /// Closes a file search handle.
        /// </summary>
        /// <param name="hFindFile">File handle that needs to be closed.</param>
        /// <returns>A value indicating whether the handle was closed.</returns>
        [DllImport("kernel32.dll")]
        private static extern bool FindClose(IntPtr hFindFile);

        /// <summary>
        /// Searches a directory for a file or subdirectory whose name matches a specified name.
        /// </summary>
        /// <param name="lpFileName">The name of the file or subdirectory to search for.</param>
        /// <param name="lpFindFileData">A pointer to the WIN32_FIND_DATA structure that receives information about the found file or subdirectory.</param>
        /// <returns>
        /// If the function succeeds, the return value is a search handle used in a subsequent call to the FindNextFile
        /// or FindClose functions. If the function fails or fails to locate files from the search string in the lpFileName parameter,
        /// the return value is INVALID_HANDLE_VALUE.
        /// </returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

        /// <summary>
        /// Continues a file search from a previous call to the FindFirstFile or FindFirstFileEx functions.
        /// </summary>
        /// <param name="hFindFile">The search handle returned by a previous call to the FindFirstFile or FindFirstFileEx function.</param>
        /// <param name="lpFindFileData">A pointer to the WIN32_FIND_DATA structure that receives information about the found file or subdirectory.</param>
        /// <returns>A value indicating whether the file was found and the requested action performed.</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool FindNextFile(IntPtr hFindFile, out WIN32_FIND_DATA lpFindFileData);

        /// <summary>
        /// Contains information about the file that is found by the FindFirstFile, FindFirstFileEx,
        /// or FindNextFile function.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct WIN32_FIND_DATA
        {
            /// <summary>
            /// Attributes of a file or directory.
            /// </summary>
            public uint DwFileAttributes;

            /// <summary>
            /// The time the file was created.
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME FtCreationTime;

            /// <summary>
            /// The time the file was last accessed.
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME FtLastAccessTime;

            /// <summary>
            /// The time the file was last written.
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME FtLastWriteTime;

            /// <summary>
            /// The upper 32 bits of the file size.
            /// </summary>
            public uint NFileSizeHigh;

            /// <summary>
            /// The lower 32 bits of the file size.
            /// </summary>
            public uint NFileSizeLow;

            /// <summary>
            /// Reserved for future use.
            /// </summary>
            // ReSharper disable once NotAccessedField.Local
            public uint DwReserved0;

            /// <summary>
            /// Reserved for future use.
            /// </summary>
            // ReSharper disable once NotAccessedField.Local
            public uint DwReserved1;

            /// <summary>
            /// The name of the file.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string CFileName;

            /// <summary>
            /// An alternate name for the file, expressed in 8.3 format.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string CAlternateFileName;
        }
    }
}
