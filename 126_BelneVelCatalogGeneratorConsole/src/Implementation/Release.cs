namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// A release of the default files: its version, its folder and the files found in it. Releases
    /// sort by version.
    /// </summary>
    [DebuggerDisplay("Version={Version}, Path={Path}")]
    internal class Release : IComparable<Release>
    {
        internal Release()
        {
            Files = new List<ReleaseFile>();
        }

        internal Version Version { get; set; }

        internal string Path { get; set; }

        internal List<ReleaseFile> Files { get; set; }

        public int CompareTo(Release other)
        {
            if (other == null)
            {
                return 1;
            }

            if (Version == null)
            {
                return other.Version == null ? 0 : -1;
            }

            return Version.CompareTo(other.Version);
        }
    }
}
