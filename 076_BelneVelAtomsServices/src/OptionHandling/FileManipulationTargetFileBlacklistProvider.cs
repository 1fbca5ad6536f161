using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Implements <see cref="ITargetFileBlacklistProvider"/> for KRC
    /// </summary>
    public class FileManipulationTargetFileBlacklistProvider : ITargetFileBlacklistProvider
    {
        /// <summary>
        /// Target path prefixes that are blacklisted
        /// </summary>
        public static IEnumerable<string> Blacklist
        {
            get
            {
                // Paths under this prefix count as blacklisted, case ignored.
                yield return @"Config:\System\";
            }
        }

        /// <summary>
        /// Indicates whether the given file/folder target path is blacklisted
        /// </summary>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public bool IsBlacklisted(string targetPath)
        {
            // A null or empty path is never blacklisted. The comparison only looks at the start of
            // the path, so "config:\system\x" matches but "Config:\System" without the trailing
            // separator does not.
            return !string.IsNullOrEmpty(targetPath) && Blacklist.Any(blackListEntry => targetPath.StartsWith(blackListEntry, StringComparison.OrdinalIgnoreCase));
        }
    }
}
