/*
 * Maps module paths given by callers onto modules of a KRL model. Paths are normalized: a "KRC:"
 * prefix becomes "KRC", a .src, .dat or .sub extension is dropped, and backslashes become forward
 * slashes. Lookups then compare case-insensitively, first for equality and then for suffixes, so a
 * path written from a different working directory still finds its module. GetRelativePath goes the
 * other way and rewrites a path under the model root into a "KRC:" path.
 */
using BelneVel.Krl2.Contracts;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.KrlController
{
    internal static class PathResolver
    {
        /// <summary>
        /// Tries in order: the exact key, keys ending in "/" plus the path, keys ending in the path
        /// at all, and finally the part after "R1" of a path containing "R1/". Example:
        /// "D:/x/R1/Program/a.src" normalizes to "D:/x/R1/Program/a"; if nothing matches, the index
        /// of "R1/" plus 2 leaves "/Program/a" for the last suffix test.
        /// </summary>
        public static IList<IKrlModule> GetModulesForPath(this IKrlModel model, string path)
        {
            string normalizedPath = NormalizeModulePathForSearch(path);
            IDictionary<string, IKrlModule> modulesByPath = GetModulesWithNormalizedPath(model);

            // Exakte Übereinstimmung
            if (modulesByPath.TryGetValue(normalizedPath, out IKrlModule exactModule))
                return new[] { exactModule };

            // Versuche die ersten Segmente des übergebenen Pfads wegzulassen, falls ein falsches
            // Arbeitsverzeichnis angegeben wurde.
            var endsWithArray = modulesByPath.Where(p => p.Key.EndsWith("/" + normalizedPath, StringComparison.InvariantCultureIgnoreCase)).Select(p => p.Value).ToArray();
            if (endsWithArray.Length > 0)
                return endsWithArray;

            // Without the slash, "a" also matches keys such as ".../ba".
            endsWithArray = modulesByPath.Where(p => p.Key.EndsWith(normalizedPath, StringComparison.InvariantCultureIgnoreCase)).Select(p => p.Value).ToArray();
            if (endsWithArray.Length > 0)
                return endsWithArray;

            int iMinus1 = normalizedPath.IndexOf("R1/", StringComparison.InvariantCultureIgnoreCase);
            if (iMinus1 >= 0)
            {
                normalizedPath = normalizedPath.Substring(iMinus1 + 2);
                endsWithArray = modulesByPath.Where(p => p.Key.EndsWith(normalizedPath, StringComparison.InvariantCultureIgnoreCase)).Select(p => p.Value).ToArray();
            }

            // When the path has no "R1/", endsWithArray still holds the empty result of the
            // previous search.
            return endsWithArray.Length > 0 ? endsWithArray : Array.Empty<IKrlModule>();
        }

        /// <summary>
        /// Gibt das Modul mit dem angegebenen Pfad zurück oder <c>null</c>, falls kein Modul gefunden werden konnte.
        /// </summary>
        public static IKrlModule GetModuleForPath(this IKrlModel model, string path)
            => model.GetModulesForPath(path).FirstOrDefault();

        public static string GetRelativePath(this IKrlModel model, IKrlModule module)
            => GetRelativePath(model, module.Path);

        /// <summary>
        /// Example: RootPath "C:/m" and "C:/m/R1/a.src" give "KRC:/R1/a.src". A null input, a null
        /// root, a path already starting with "KRC:/", or a path outside the root comes back
        /// unchanged.
        /// </summary>
        public static string GetRelativePath(this IKrlModel model, string modelPath)
        {
            if (modelPath == null)
                return modelPath;
            else
            if (model.RootPath == null)
                return modelPath;
            else
                if (modelPath.StartsWith("KRC:/", StringComparison.InvariantCultureIgnoreCase))
                return modelPath;
            else
                if (modelPath.StartsWith(model.RootPath, StringComparison.InvariantCultureIgnoreCase))
                return "KRC:" + modelPath.Substring(model.RootPath.Length);
            else
                return modelPath;
        }

        /// <summary>
        /// Accepts equality, a suffix match, or a match of just the file-name part. A searched path
        /// ending in a separator has an empty file name and fails that last test.
        /// </summary>
        public static bool MatchesPath(this IKrlModule module, string path)
        {
            string searchedPath = NormalizeModulePathForSearch(path);
            string modulePath = NormalizeModulePathForSearch(module.Path);

            if (searchedPath.Equals(modulePath, StringComparison.InvariantCultureIgnoreCase))
                return true;

            if (modulePath.EndsWith(searchedPath, StringComparison.InvariantCultureIgnoreCase)) // Spezifizierung vom Parameter Pfad enthält evtl. ein falsches Arbeitsverzeichnis
                return true;

            searchedPath = Path.GetFileName(searchedPath);
            if (string.IsNullOrEmpty(searchedPath))
                return false;

            return modulePath.EndsWith(searchedPath, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Example: "KRC:\R1\a.SRC" becomes "KRC\R1\a.SRC", loses its extension and ends as
        /// "KRC/R1/a". A null path throws at StartsWith.
        /// </summary>
        private static string NormalizeModulePathForSearch(string path)
        {
            // Eingaben können in verschiedenen Formaten vorkommen, in denen die Dateiendung odernicht vorhanden sein kann.
            if (path.StartsWith("KRC:", StringComparison.InvariantCultureIgnoreCase))
                path = "KRC" + path.Substring(4);
            // Vorkommen von \ und / im normalisierten Aufruf sollen nicht zu Fehlern führen.
            if (path.EndsWith(".src", StringComparison.InvariantCultureIgnoreCase) ||
                path.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase) ||
                path.EndsWith(".sub", StringComparison.InvariantCultureIgnoreCase))
                path = path.Substring(0, path.Length - 4).Replace('\\', '/');
            else
                path = path.Replace('\\', '/');

            return path;
        }

        private static IDictionary<string, IKrlModule> GetModulesWithNormalizedPath(IKrlModel model)
        {
            var modules = model.GetModules();
            // Keys compare case-insensitively. Two modules whose paths normalize to the same key,
            // such as a.src and a.dat in one folder, make Add throw.
            var result = new Dictionary<string, IKrlModule>(modules.Length, StringComparer.InvariantCultureIgnoreCase);
            foreach (var module in modules)
                result.Add(NormalizeModulePathForSearch(module.Path), module);
            return result;
        }
    }
}
