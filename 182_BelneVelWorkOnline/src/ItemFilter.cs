using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Filters files and folders in the tree view. This class only displays 
    /// file and folders from the allowed list.
    /// </summary>
    public class ItemFilter : IRepositoryFilter
    {
        /// <summary>
        /// Stores the directories which should be displayed.
        /// </summary>
        public IList<string> Directories
        {
            get { return this.allowedDirectories; }
        }

        /// <summary>
        /// Stores the files which should be displayed.
        /// </summary>
        public HashSet<string> Files
        {
            get { return this.allowedFiles; }
        }

        /// <summary>
        /// Specifies which file(s) or folder(s) may be displayed in the tree view.
        /// </summary>
        /// <param name="directories">folder to check</param>
        /// <param name="pathSelector"></param>
        public IEnumerable<T> FilterDirectories<T>(IEnumerable<T> directories, Func<T, string> pathSelector)
        {
            foreach (T directory in directories)
            {
                // Paths are lowercased to match entries that Initialize stored in lower case.
                string path = pathSelector(directory).ToLowerInvariant();
                if (this.IsDirectoryAllowed(path))
                    yield return directory;
            }
        }

        /// <summary>
        /// Specifies which file(s) or folder(s) may be displayed in the tree view.
        /// </summary>
        /// <param name="files">file to check</param>
        /// <param name="pathSelector"></param>
        public IEnumerable<T> FilterFiles<T>(IEnumerable<T> files, Func<T, string> pathSelector)
        {
            foreach (T file in files)
            {
                string path = pathSelector(file).ToLowerInvariant();
                // Files are matched by exact full path only. A file inside an allowed directory is
                // not shown unless it is listed itself.
                if(this.Files.Contains(path))
                    yield return file;
            }
        }

        /// <summary>
        /// Specifies files or folder(s) that will be allowed to display in the tree view. They could be added 
        /// as "file" or "folder" with the parameter name, the parameter value must contain the complete path (not relative path!) 
        /// like "R1\Mada\MACRO.SRC" for a file or "R1\Mada\" for a folder
        /// </summary>
        /// <param name="parameterName">
        /// file or folder
        /// </param>
        /// <param name="parameterValue">
        /// complete path to the allowed file or folder (e.g. "KRC:\R1\Mada\ABS.SRC" or "KRC:\R1\Mada\")
        /// </param>
        public void Initialize(string parameterName, string parameterValue)
        {
            // Names other than "Directory" and "File" are silently ignored. Values are lowercased
            // so that the filter comparisons are case-insensitive.
            if (parameterName.Equals("Directory", StringComparison.InvariantCultureIgnoreCase))
                this.Directories.Add(parameterValue.ToLowerInvariant());

            if (parameterName.Equals("File", StringComparison.InvariantCultureIgnoreCase))
                this.Files.Add(parameterValue.ToLowerInvariant());
        }

        /// <summary>
        /// Returns true if the directory is an allowed directory.
        /// A directory is an allowed directory if it is contained in the
        /// <see cref="Directories">Directories</see> list.
        /// </summary>
        /// <param name="path">Path of the directory.</param>
        private bool IsDirectoryAllowed(string path)
        {
            foreach (String allowedDirectory in this.Directories)
            {
                // A trailing backslash is removed before the exact comparison, so "krc:\r1\mada\"
                // equals the entry "krc:\r1\mada".
                string trimmed = path.TrimEnd('\\');

                if (trimmed.Equals(allowedDirectory, StringComparison.InvariantCultureIgnoreCase))
                    return true;
                
                // This prefix test lets ancestors of an allowed directory through, so the tree can
                // still be expanded down to it. For example, "krc:\r1" is shown for the entry
                // "krc:\r1\mada".
                if (!allowedDirectory.StartsWith(trimmed))
                    continue;

                // Once the prefix matched, an equal length means an exact match. A known mirror
                // passes even when it is only a partial-name prefix.
                if (trimmed.Length == allowedDirectory.Length || KnownMirrors.IsKnownMirror(trimmed))
                    return true;

                // A backslash right after the prefix keeps "krc:\r" from passing for
                // "krc:\r1\mada", because it requires a whole path segment.
                if (allowedDirectory.Length > trimmed.Length && allowedDirectory[trimmed.Length] == '\\')
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Stores the directories which should be displayed.
        /// </summary>
        private readonly IList<string> allowedDirectories = new List<string>();
        /// <summary>
        /// Stores the files which should be displayed.
        /// </summary>
        private readonly HashSet<string> allowedFiles = new HashSet<string>();
    }
}
