/*
 * One index entry: a file name, the path lookups match against, and its store path.
 */
using System.Diagnostics;

namespace Landalia.ControllerFiles.Index
{
    [DebuggerDisplay("{RelativePath}")]
    internal class FileIndex
    {
        public string AbsolutePath { get; set; }

        public string Name { get; set; }

        public string RelativePath { get; set; }
    }
}
