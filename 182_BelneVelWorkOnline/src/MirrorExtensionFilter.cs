/*
 * Filters repository paths by the prefix up to and including the first colon, here called a
 * mirror, and for files also by extension. Initialize builds a set of allowed extensions per
 * mirror from "FileExtensions" parameters. FilterFiles and FilterDirectories then lazily yield
 * only entries whose uppercased mirror is a configured key. Entries without a colon are dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.WorkOnline.Contracts;
namespace BelneVel.WorkOnline
{
    public class MirrorExtensionFilter : IRepositoryFilter
    {
        public const string ParameterName = "FileExtensions";

        /// <summary>
        /// Keys are stored exactly as written in the parameter, with the default case-sensitive
        /// comparer. Lookups use the uppercased prefix including the colon, so a key only matches
        /// when it is configured in that form.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> mirrorToExtension = new Dictionary<string, HashSet<string>>();

        public void Initialize(string parameterName, string parameterValue)
        {
            if (!parameterName.Equals(ParameterName, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // Example: "KRC: .src .dat" gives key "KRC:" with extensions ".src" and ".dat". A
            // second parameter for the same key adds to the existing set.
            var values = parameterValue.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

            HashSet<string> extensions;
            var path = values[0];
            if (!Extensions.TryGetValue(path, out extensions))
            {
                extensions = new HashSet<string>();
                Extensions[path] = extensions;
            }

            foreach (var value in values.Skip(1))
            {
                // Lowercasing here pairs with lowercasing Path.GetExtension in FilterFiles, so
                // extension matching ignores case. Extensions need the leading dot, because
                // GetExtension returns it.
                var cleanedValue = value.Trim(' ').ToLowerInvariant();
                if (!extensions.Contains(cleanedValue))
                {
                    extensions.Add(cleanedValue);
                }
            }
        }

        public IEnumerable<T> FilterFiles<T>(IEnumerable<T> files, Func<T, string> pathSelector)
        {
            foreach (var file in files)
            {
                var path = pathSelector(file).Trim(' ', '\t');
                string mirror;
                HashSet<string> val;
                if (TryGetMirror(path, out mirror) && Extensions.TryGetValue(mirror, out val))
                {
                    var extension = Path.GetExtension(path).ToLowerInvariant();
                    // A "*" or ".*" entry lets every file under that mirror through, whatever its
                    // extension.
                    if (val.Contains(extension) || val.Contains("*") || val.Contains(".*"))
                    {
                        yield return file;
                    }
                }
            }
        }

        public IEnumerable<T> FilterDirectories<T>(IEnumerable<T> directories, Func<T, string> pathSelector)
        {
            foreach (var directory in directories)
            {
                string mirror;
                var path = pathSelector(directory).Trim(' ', '\t');
                // Directories only need their mirror to be configured. Extensions play no part
                // here.
                if (TryGetMirror(path, out mirror) && Extensions.ContainsKey(mirror))
                {
                    yield return directory;
                }
            }
        }

        public IDictionary<string, HashSet<string>> Extensions
        {
            get
            {
                return mirrorToExtension;
            }
        }

        /// <summary>
        /// Example: "krc:/R1/x.src" yields mirror "KRC:". The index + 1 keeps the colon, matching
        /// how keys are written.
        /// </summary>
        private static bool TryGetMirror(string path, out string mirror)
        {
            var index = path.IndexOf(':');
            if (index < 0)
            {
                mirror = null;
                return false;
            }

            mirror = path.Substring(0, index + 1).ToUpperInvariant();
            return true;
        }
    }
}
