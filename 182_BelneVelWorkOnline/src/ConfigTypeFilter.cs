using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Filters files and folders in the tree view. This class only displays 
    /// files with the allowed extensions and folders with the CONFIG: path.
    /// </summary>
    public class ConfigTypeFilter : IRepositoryFilter
    {
        /// <summary>
        /// Stores the file extensions which should be displayed.
        /// </summary>
        public HashSet<string> Extensions
        {
           get { return this.extensions; }
        }

        /// <summary>
        /// Specifies file extensions which will be allowed, when displaying files. This must start with 
        /// the character dot (.). The entries in must be seperated by one space.
        /// Example for extensions: ".g .mdl .market"
        /// </summary>
        /// <param name="parameterName">
        /// parameter name
        /// </param>
        /// <param name="parameterValue">
        /// parameter value
        /// </param>
        public void Initialize(string parameterName, string parameterValue)
        {
            // Splitting on single spaces with RemoveEmptyEntries lets repeated spaces pass without
            // producing empty entries. Tabs are not separators, so ".g\t.mdl" stays one entry.
            string[] exts = parameterValue.Split(new [] {" "}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var ext in exts)
            {
                // Entries are stored as given, with no lowercasing. FilterFiles looks up
                // lowercased extensions, so an entry such as ".MDL" never matches anything.
                string trimmedExt = ext.Trim(' ');    
                
                // A HashSet ignores duplicates anyway, so this check only skips a redundant Add.
                // Calling Initialize repeatedly accumulates extensions and never replaces them.
                if(!this.Extensions.Contains(trimmedExt))
                    this.Extensions.Add(trimmedExt);
            }
        }

        /// <summary>
        /// Specifies which file(s) may be displayed in the tree view. Only files below the CONFIG: path
        /// with one of the allowed extensions are returned.
        /// </summary>
        /// <param name="files">files which should be filtered.</param>
        /// <param name="pathSelector"></param>
        public IEnumerable<T> FilterFiles<T>(IEnumerable<T> files, Func<T, string> pathSelector)
        {
            foreach (T file in files)
            {
                string filePath = pathSelector(file);
                // Paths are case-insensitive here, so "config:\x.g" passes. Anything outside
                // CONFIG: is dropped before the extension is checked.
                if(!filePath.StartsWith("CONFIG:", StringComparison.InvariantCultureIgnoreCase))
                    continue;

               // Path.GetExtension keeps the leading dot and returns an empty string for a file
               // without one. For example, "CONFIG:\a.MDL" gives ".mdl", which matches the ".mdl"
               // entry.
               string extension = Path.GetExtension(filePath).ToLowerInvariant();

                if (this.Extensions.Contains(extension))
                    yield return file;
            }
        }

        /// <summary>
        /// Specifies which folder(s) may be displayed in the tree view.
        /// </summary>
        /// <param name="directories">folder to check</param>
        /// <param name="pathSelector"></param>
        public IEnumerable<T> FilterDirectories<T>(IEnumerable<T> directories, Func<T, string> pathSelector)
        {
            foreach (T directory in directories)
            {
                // Only the path prefix decides, so every folder at any depth below CONFIG: is
                // shown, whatever its files are.
                if (!pathSelector(directory).StartsWith("CONFIG:", StringComparison.InvariantCultureIgnoreCase))
                    continue;
                else
                    yield return directory;
            }
        }

        /// <summary>
        /// Stores the file extensions which should be displayed.
        /// </summary>
        private readonly HashSet<string> extensions = new HashSet<string>();
    }
}
