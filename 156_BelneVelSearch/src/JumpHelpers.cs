using System;
using BelneVel.AtomsServices.Interfaces.Search;

namespace BelneVel.Search
{
    /// <summary>
    /// Helper methods for jump targets within archive projects.
    /// </summary>
    public class JumpHelpers
    {
        /// <summary>
        /// Gets a user friendly display name from the given archive file path.
        /// </summary>
        /// <param name="archiveFilePath">The path to the archive file.</param>
        /// <returns>User friendly string representation.</returns>
        public static string GetUserfriendlyName( string archiveFilePath)
        {
            if (archiveFilePath == null)
                return string.Empty;

            // The marker must lie after index zero. A path that starts with it, or lacks it, is
            // returned unchanged.
            var pos = archiveFilePath.IndexOf("ExternalFiles\\", StringComparison.InvariantCultureIgnoreCase);
            if (pos > 0)
                return archiveFilePath.Substring(pos + "ExternalFiles\\".Length);

            return archiveFilePath;
        }

        /// <summary>
        /// Gets a user friendly display name from the given search result.
        /// </summary>
        /// <param name="searchResult">The search results to create the name for.</param>
        /// <returns>User friendly sring representation;</returns>
        public static string GetUserfriendlyName(ISearchResult searchResult)
        {
            // Throws if searchResult is null; a null JumpUri is passed on as a null Uri.
            return GetUserfriendlyName(searchResult.JumpUri);
        }

        /// <summary>
        /// Gets a user friendly display name from the given jump target.
        /// </summary>
        /// <param name="jumpUri">The jump target to create the name for.</param>
        /// <returns>User friendly sring representation;</returns>
        public static string GetUserfriendlyName(Uri jumpUri)
        {
            // Throws on a null Uri, unlike the string overload, which returns an empty string.
            return GetUserfriendlyName(jumpUri.ToString());
        }
    }
}
