namespace BelneVel.Krl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class SpecialModules
    {
        /// <summary>
        /// Readonly collection of paths that are special
        /// </summary>
        private static readonly List<string> SpecialPathsInternal = new List<string>
            {
                "###buildintypes###\\operate.dat",
                "steu\\mada\\$machine.dat",
                "steu\\mada\\$option.dat",
                "steu\\$config.dat",
                "steu\\mada\\$custom.dat",
                "r1\\system\\$config.dat",
                "r1\\mada\\$machine.dat",
                "r1\\mada\\$robcor.dat"
            };

        /// <summary>
        /// Readonly collection of paths that are special
        /// </summary>
        public static IEnumerable<string> SpecialPaths
        {
            // A copy is handed out so callers can never change the internal list.
            get { return SpecialPathsInternal.ToArray(); }
        }
        
        /// <summary>
        /// Returns the Operate path with extension .dat
        /// </summary>
        public static string OperateSrc
        {
            get { return Operate + ".dat"; }
        }

        /// <summary>
        /// Returns the Operate path without extension
        /// </summary>
        public static string Operate
        {
            get { return @"###buildintypes###\operate"; }
        }

        /// <summary>
        /// Determines whether given path is Operate src
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsOperateSrc(string path)
        {
            // This comparison is case-sensitive and does not normalize separators, unlike
            // IsSpecialModule.
            return path.EndsWith(Operate) || path.EndsWith(OperateSrc);
        }

        /// <summary>
        /// Determines whether given path is SpecialPath
        /// </summary>
        public static bool IsSpecialModule(string path)
        {
            // Matching is case-insensitive and works on suffixes, so a path qualified by any drive
            // or folder still matches. An input without ".dat", such as "steu/$config", becomes
            // "steu\$config.dat" and matches.
            var lower = path.ToLowerInvariant();
            if (!lower.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
                lower += ".dat";
            // Separators are normalized after the extension check, so a forward-slash path
            // compares equal to the backslash entries in the list.
            lower = lower.Replace("/", "\\");
            return SpecialPathsInternal.Any(de => lower.EndsWith(de));
        }

        /// <summary>
        /// Determines whether given module containes SpecialPath
        /// </summary>
        public static bool IsSpecialModule(Module module)
        {
            return IsSpecialModule(module.Path);
        }
    }
}
