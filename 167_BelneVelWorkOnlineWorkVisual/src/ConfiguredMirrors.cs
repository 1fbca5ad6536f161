using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Contracts.FileHandling;

namespace BelneVel.WorkOnlineWorkVisual
{
    /// <summary>
    /// Maps configured mirror names to their network paths and back, so paths can be shown as
    /// "NAME:\rest" and turned back into absolute paths.
    /// </summary>
    public class ConfiguredMirrors : IMirrors
    {
        /// <summary>
        /// Keys are upper-cased names ending in exactly one colon, as produced by NormalizeName.
        /// </summary>
        [NotNull]
        private readonly Dictionary<string, string> nameToPath;

        /// <summary>
        /// Keys are upper-cased paths, so lookups in Collapse can match regardless of case.
        /// </summary>
        [NotNull]
        private readonly Dictionary<string, string> pathToName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfiguredMirrors"/> class.
        /// </summary>
        /// <param name="supportedMirrors">The supported mirrors.</param>
        public ConfiguredMirrors([NotNull] IEnumerable<SupportedMirror> supportedMirrors)
        {
            nameToPath = new Dictionary<string, string>();
            pathToName = new Dictionary<string, string>();

            foreach (var supportedMirror in supportedMirrors)
            {
                // A later mirror with the same normalized name or path overwrites an earlier one
                // instead of throwing.
                nameToPath[NormalizeName(supportedMirror.Name)] = supportedMirror.Path;
                pathToName[supportedMirror.Path.ToUpperInvariant()] = supportedMirror.Name.TrimEnd(':');
            }
        }

        /// <summary>
        /// Collapses the specified path to the smallest possible representation.
        /// </summary>
        /// <param name="path">The absolute path to collapse.</param>
        /// <returns>The <paramref name="path"/> representation with a mirror name instead of the absolute path, if possible.</returns>
        public string Collapse([NotNull] string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            foreach (string pathPiece in pathToName.Keys)
            {
                // The backslash check stops a mirror path from matching a longer sibling, e.g.
                // "\\srv\a" must not collapse "\\srv\ab\x". A path equal to the mirror path itself
                // is not collapsed.
                if (path.StartsWith(pathPiece, StringComparison.InvariantCultureIgnoreCase) &&
                    (path.Length > pathPiece.Length) && path[pathPiece.Length] == '\\')
                {
                    return $"{pathToName[pathPiece]}:\\{path.Remove(0, pathPiece.Length).TrimStart('\\', '/')}";
                }
            }

            return path;
        }

        /// <summary>
        /// Expands the specified path to an absolute path, if it starts with a mirror name.
        /// </summary>
        /// <param name="path">A path. May start with a mirror name.</param>
        /// <returns>An absolute path.</returns>
        public string Expand([NotNull] string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            string mirrorName = GetMirrorName(path);
            string uncPath;
            // A path without a colon gives an empty mirror name, which is never a key, so the path
            // comes back unchanged.
            return nameToPath.TryGetValue(mirrorName.ToUpperInvariant(), out uncPath)
                ? $"{uncPath}\\{path.Remove(0, mirrorName.Length).TrimStart('\\', '/')}"
                : path;
        }

        /// <summary>
        /// Gets the mirror name of a given path.
        /// </summary>
        /// <param name="path">The path to analyse.</param>
        /// <returns>The mirror name of the specified path.</returns>
        internal static string GetMirrorName(string path)
        {
            // Takes everything up to and including the first colon; with no colon IndexOf gives -1
            // and Substring(0, 0) yields "".
            int lastChar = path.IndexOf(":", StringComparison.InvariantCultureIgnoreCase);
            return path.Substring(0, lastChar + 1);
        }

        /// <summary>
        /// Normalizes a name by removing any trailing colon and then adding one.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The upper-case input name ending with a single colon.</returns>
        internal static string NormalizeName(string name)
        {
            // "a", "a:" and "A::" all become "A:", so configured names may be written with or
            // without the colon.
            return $"{name.ToUpperInvariant().TrimEnd(':')}:";
        }
    }
}
