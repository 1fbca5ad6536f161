/*
 * Read-only view of a directory node: its child directories, its files, and its full and short
 * names.
 */
using System.Collections.Generic;

namespace Landalia.ControllerFiles
{
    public interface IControllerDirectory
    {
        IReadOnlyCollection<IControllerDirectory> Directories { get; }

        IReadOnlyCollection<IControllerFile> Files { get; }

        string FullName { get; }

        string Name { get; }
    }
}
