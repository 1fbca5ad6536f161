namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System.Diagnostics;

    /// <summary>
    /// A file of a release: its full path, its path relative to the release folder and its checksum.
    /// </summary>
    [DebuggerDisplay("{RelativePath}")]
    internal class ReleaseFile
    {
        internal string Path { get; set; }

        internal string RelativePath { get; set; }

        internal string Checksum { get; set; }
    }
}
