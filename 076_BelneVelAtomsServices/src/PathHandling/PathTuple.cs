/*
 * Groups a path string, its archive folder and a list of exclude patterns; only the path can
 * change after construction, and only by appending filters.
 */
using System.Collections.Generic;

using Syritia.Archive;

namespace BelneVel.AtomsServices.PathHandling
{
    /// <summary>
    /// Tuple<string, Syritia.Archive.IArchiveFolder> extension with filter string
    /// </summary>
    public class PathTuple
    {
        public string Path { get; private set; }
        public IArchiveFolder ArchiveFolder { get; private set; }
        public List<string> ExcludePattern { get; private set; }

        public PathTuple(string path , IArchiveFolder archiveFolder, List<string> excludePattern)
        {
            Path = path;
            ArchiveFolder = archiveFolder;
            ExcludePattern = excludePattern;
        }

        public void AppendFilter(string filter)
        {
            // Filters are joined with a semicolon: path "a" plus filter "*.txt" gives "a;*.txt".
            Path = Path + ";" + filter;
        }
    }
}
